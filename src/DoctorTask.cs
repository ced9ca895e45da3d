/*
 * Builds one randomly generated patient case for the doctor job. The constructor takes a name,
 * gender and sprite and draws the rest from UnityEngine.Random: an ID, an age, a star rating, an
 * X-ray type, and then a body part from a list that belongs to that X-ray type. isAnswerRight
 * starts false for each new case.
 */
using BitBenderGames;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

class DoctorTask {
    public string patientID;
    public string patientName;
    public int patientAge;
    public PatientGender patientGender;
    public Sprite patientSprite;
    /// <summary>
    /// Holds a PatientStarCount value cast to int, as returned by GenerateStarCount.
    /// </summary>
    public int starCount;
    public XRayType xRayType;
    public string diseaseType;
    public bool isAnswerRight;
    
    public DoctorTask(string newName, PatientGender newGender, Sprite newSprite) {
        patientID = GenerateNewID();
        patientName = newName;
        // Random.Range with int arguments excludes the upper bound, so ages run from 20 to 69.
        patientAge = UnityEngine.Random.Range(20, 70);
        patientGender = newGender;
        patientSprite = newSprite;
        starCount = GenerateStarCount();
        // Must run before GenerateDiseaseType, which reads xRayType to choose its list of body
        // parts.
        xRayType = GenerateXrayType();
        diseaseType = GenerateDiseaseType();
        isAnswerRight = false;
    }

    /// <summary>
    /// Returns an eight-character string, for example "a3c1-b90". The fifth character is a dash,
    /// and each of the other seven is a letter from a, b, c or a digit. It is static, so it can be
    /// called without a DoctorTask.
    /// </summary>
    public static string GenerateNewID() {
        string id = string.Empty;

        List<char> idCharacters = new List<char> {
            'a', 'b', 'c'
        };

        List<char> numberCharacters = new List<char> {
            '1', '2', '3', '4', '5', '6', '7', '8', '9', '0',
        };

        // Generate 7 random characters or numbers with a dash at position 4
        for (int i = 0; i < 8; i++) {
            // Index 4 takes the dash instead of a drawn character, so eight passes yield seven
            // drawn characters.
            if (i == 4) {
                id += "-";
                continue;
            }

            // 50:50 chance for the character to be a number or letter
            int chance = UnityEngine.Random.Range(0, 100);
            // chance runs from 0 to 99, so 50 to 99 picks a letter and 0 to 49 picks a digit, an
            // even split.
            if (chance >= 50) {
                // Character
                id += idCharacters[UnityEngine.Random.Range(0, idCharacters.Count)];
            } else {
                // Number
                id += numberCharacters[UnityEngine.Random.Range(0, numberCharacters.Count)];
            }
        }

        return id;
    }

    private XRayType GenerateXrayType() {
        // Draws 1, 2 or 3 and compares it with the integer values of Skull, Chest and Abdomen. A
        // number that matches none of them falls through to None.
        int typeIndex = UnityEngine.Random.Range(1, 4);
        switch (typeIndex) {
            case (int) XRayType.Skull :
                return XRayType.Skull;

            case (int) XRayType.Chest :
                return XRayType.Chest;

            case (int) XRayType.Abdomen :
                return XRayType.Abdomen;
        }

        return XRayType.None;
    }

    private string GenerateDiseaseType() {
        // Each X-ray type picks one of its four body parts with equal odds, and None gives an
        // empty string.
        switch (xRayType) {
            case XRayType.None:
                return string.Empty;

            case XRayType.Skull:
                List<string> skullDisease = new List<string> {
                    "Throat", "Brain", "Eyes", "Neck"
                };
                return skullDisease[UnityEngine.Random.Range(0, skullDisease.Count)];

            case XRayType.Chest:
                List<string> chestDisease = new List<string> {
                    "Diaphragm", "Lung", "Heart", "Bone"
                };
                return chestDisease[UnityEngine.Random.Range(0, chestDisease.Count)];

            case XRayType.Abdomen:
                List<string> abdomenDisease = new List<string> {
                    "Femur", "Kidney", "Intestines", "Spine"
                };
                return abdomenDisease[UnityEngine.Random.Range(0, abdomenDisease.Count)];
        }

        return string.Empty;
    }

    private int GenerateStarCount() {
        // 1 star = 80%
        // 2 star = 15%
        // 3 star = 5%
        // X star = 0%

        int chance = UnityEngine.Random.Range(0, 100);

        // For example, a draw of 12 fails this test and lands in the 5 to 19 band, which gives two
        // stars.
        if (chance >= 20) {
            // Chance 80%
            return (int) PatientStarCount.OneStar;
        } else if (chance >= 5 && chance < 20) {
            // Chance 20% - 5% = 15%
            return (int) PatientStarCount.TwoStar;
        } else if (chance >= 0 && chance < 5) {
            // Chance 5% - 0% = 5%
            return (int) PatientStarCount.ThreeStar;
        } else {
            return (int) PatientStarCount.ZeroStar;
        }
    }
}
