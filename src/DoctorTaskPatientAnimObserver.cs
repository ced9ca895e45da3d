/*
 * Turns string messages from the patient's enter and exit animations into game actions. Entering
 * plays a door knock and then a door close sound, and the end of entry makes the patient
 * interactable and shows the file. The end of exit brings in the next patient and hides the file.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DoctorTaskPatientAnimObserver : MonoBehaviour {
    [SerializeField]
    private SoundManager soundManager;

    [SerializeField]
    private DoctorTaskControlHandler doctorTaskControlHandler;

    public void PatientEnteringRoom(string message) {
        // Messages are compared exactly, so any change in wording or case means the message is
        // ignored.
        if (message.Equals("Patient Finish Entering Room")) {
            // Made interactable the patient xray
            doctorTaskControlHandler.isInteractable = true;
            doctorTaskControlHandler.EnablePatientsFileOnTable();
        }

        if (message.Equals("Patient Middle Entering Room")) {
            soundManager.PlayCloseDoorSFX();
        }

        if (message.Equals("Patient Start Entering Room")) {
            soundManager.PlayDoorKnockSFX();
        }
    }

    public void PatientExitingRoom(string message) {
        // Destroy the current patient and next enter
        if (message.Equals("Patient Finish Exiting Room")) {
            doctorTaskControlHandler.NextPatientEnter();
            // Hide the patient's file from the table
            doctorTaskControlHandler.DisablePatientsFileOnTable();
        }
    }
}
