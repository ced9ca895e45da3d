using UnityEngine;

public class EscalatorMovementController : MonoBehaviour
{
    public bool isUp = true;

    // Floors climbed per second, and how far left one escalator flight runs from x -1.9
    [SerializeField] float movementSpeed = 0.4f;
    [SerializeField] float escalatorWidth = 1.2f;

    Vector3 startPosition;
    Vector3 endPosition;
    float rideCounter;

    SpriteRenderer spr;
    EscalatorHoomanMaster escalatorHoomanMaster;

    void Start()
    {
        spr = GetComponent<SpriteRenderer>();
        escalatorHoomanMaster = FindObjectOfType<EscalatorHoomanMaster>();

        // FloorDataHandler places the hooman at the foot (up) or the top (down) of the escalator
        startPosition = transform.position;
        float floorOffset = isUp ? ConstVariable._newFloorYOffset : -ConstVariable._newFloorYOffset;
        endPosition = new Vector3(startPosition.x - escalatorWidth, startPosition.y + floorOffset, startPosition.z);

        // Riding leftwards
        transform.localScale = new Vector3(-1, 1, 1);
    }

    void Update()
    {
        rideCounter += movementSpeed * Time.deltaTime;
        transform.position = Vector3.Lerp(startPosition, endPosition, rideCounter);

        // Off the escalator: back to the start as someone new
        if (rideCounter >= 1)
        {
            rideCounter = 0;
            transform.position = startPosition;
            ChangeHoomanSprite();
        }
    }

    void ChangeHoomanSprite()
    {
        if (escalatorHoomanMaster == null)
        {
            return;
        }

        SOCacheLoader soCacheLoader = escalatorHoomanMaster.GetSOCacheLoader();
        StaffSO[] staffSOs = soCacheLoader.allSoCache;
        PatientSO[] patientSOs = soCacheLoader.patientSOCache;

        // Staff or patient, any of them alike
        int rand = Random.Range(0, staffSOs.Length + patientSOs.Length);
        if (rand < staffSOs.Length)
        {
            spr.sprite = staffSOs[rand].sprite;
        }
        else
        {
            spr.sprite = patientSOs[rand - staffSOs.Length].sprite;
        }
    }
}
