using UnityEngine;

public class DeliveryManMovementController : MonoBehaviour
{
    public Vector3 furniturePosition;
    public Vector3 spawnPosition;
    public GameObject furnitureGO;
    public int floorToDeliver;
    public SaveLoadData saveLoadData;
    public WardSaveLoadData wardSaveLoadData;
    public GameObject deliveryManHolder;
    public SoundManager soundManager;

    HospitalType hospitalType;

    [SerializeField] float movementSpeed = 0.5f;
    // Seconds the dropped box takes to open
    [SerializeField] float boxOpeningTime = 1f;

    bool isBoxDropped = false;
    DeliveryBoxHandler deliveryBox;
    SpriteRenderer deliveryBoxSprite;

    public void SetHopsitalType(HospitalType newHospitalType)
    {
        hospitalType = newHospitalType;
    }

    void Update()
    {
        // 1) Carry the box to the furniture spot
        if (!isBoxDropped)
        {
            if (WalkTo(furniturePosition.x))
            {
                DropDeliveryBox();
            }
            return;
        }

        // 2) Wait while the box opens; once clear, DeliveryBoxHandler shows the furniture and destroys the box
        if (deliveryBox != null && deliveryBoxSprite.color.a > 0.05f)
        {
            Color boxColor = deliveryBoxSprite.color;
            deliveryBoxSprite.color = new Color(boxColor.r, boxColor.g, boxColor.b, boxColor.a - Time.deltaTime / boxOpeningTime);
            return;
        }

        // 3) Walk back out
        if (WalkTo(spawnPosition.x))
        {
            LeaveFloor();
        }
    }

    // Child 0 is the carried box; it stays at the furniture spot in the delivery man holder,
    // named after the floor like the delivery man (see FloorBuilderHandler.RemoveAllDeliveryManAndBoxInTBDOn)
    void DropDeliveryBox()
    {
        Transform box = transform.GetChild(0);

        deliveryBox = box.GetComponent<DeliveryBoxHandler>();
        deliveryBox.furnitureGO = furnitureGO;
        deliveryBox.floorNumber = floorToDeliver;
        deliveryBox.saveLoadData = saveLoadData;
        deliveryBox.wardSaveLoadData = wardSaveLoadData;
        deliveryBox.hospitalType = hospitalType;
        deliveryBox.soundManager = soundManager;
        deliveryBoxSprite = box.GetComponent<SpriteRenderer>();

        box.SetParent(deliveryManHolder.transform);
        box.name = floorToDeliver.ToString();
        box.position = furniturePosition;
        box.gameObject.SetActive(true);

        isBoxDropped = true;
    }

    // Closes the hospital entrance FurnitureBuilderHandler opened for the delivery
    void LeaveFloor()
    {
        if (hospitalType == HospitalType.MiniHospital)
        {
            FloorDataHandler floorDataHandler = FindObjectOfType<FloorDataHandler>();
            floorDataHandler.rooms[floorToDeliver].transform.GetChild(5).transform.GetChild(4).gameObject.SetActive(false);
        }

        Destroy(gameObject);
    }

    // Steps toward x on the floor; true once there
    bool WalkTo(float x)
    {
        float step = movementSpeed * Time.deltaTime;
        float currentX = transform.position.x;

        if (currentX + step < x)
        {
            transform.localScale = new Vector3(1, 1, 1);
            transform.position = new Vector2(currentX + step, transform.position.y);
            return false;
        }
        else if (currentX - step > x)
        {
            transform.localScale = new Vector3(-1, 1, 1);
            transform.position = new Vector2(currentX - step, transform.position.y);
            return false;
        }

        return true;
    }
}
