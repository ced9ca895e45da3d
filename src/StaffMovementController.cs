using UnityEngine;

public class StaffMovementController : HoomanMovementController
{
    void Start()
    {
        StaffSO staffSO = GetComponent<StaffDataHolder>().staffSO;
        LoadSprites(staffSO.sprite, staffSO.walkingSprite);

        // Staff walk within the same stretch they are spawned on: -0.64 to 2.36 around the room's spawn point
        // Staff holder (child 0 of the room) -> room -> StaffSpawnerHandler (child 2) -> spawn point (child 0)
        Transform spawnPoint = transform.parent.parent.GetChild(2).GetChild(0);
        minX = spawnPoint.position.x - 0.64f;
        maxX = spawnPoint.position.x + 2.36f;

        MovingDirection = new Vector3(movementSpeed, 0, 0);
        moveCounter = 0;
    }

    void Update()
    {
        UpdateWanderMovement();
        ProcessWalkingAnimation(moveOrNot);
    }

    // Child 0 of the employee is the emote bubble, its child 0 the emote icon
    public void ActivateEmote(Sprite emoteSprite)
    {
        GameObject emoteBG = gameObject.transform.GetChild(0).gameObject;
        emoteBG.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = emoteSprite;
        emoteBG.SetActive(true);
    }

    public void DeactivateEmote()
    {
        GameObject emoteBG = gameObject.transform.GetChild(0).gameObject;
        emoteBG.SetActive(false);
    }
}
