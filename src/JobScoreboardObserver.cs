/*
 * "Start" plays a newspaper flip sound and "Finish" asks DoctorTaskControlHandler to set up the
 * scoreboard; any other message does nothing.
 */
using UnityEngine;

public class JobScoreboardObserver : MonoBehaviour {
    [SerializeField]
    private DoctorTaskControlHandler doctorTaskControlHandler;

    [SerializeField]
    private SoundManager soundManager;

    public void ScoreboardPop(string message) {
        if (message.Equals("Start")) {
            soundManager.PlayNewspaperFlipSFX();
        }

        if (message.Equals("Finish")) {
            doctorTaskControlHandler.InitScoreboard();
        }
    }
}
