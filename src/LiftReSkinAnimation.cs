/*
 * Each frame, after animation has run, swaps the lift sprite for the re-skin sprite whose list
 * index equals the current sprite's name parsed as an integer.
 */
using System.Collections.Generic;
using UnityEngine;

public class LiftReSkinAnimation : MonoBehaviour
{
    private SpriteRenderer renderer;
    [SerializeField] private List<Sprite> newLiftSprites = new List<Sprite>();


    void Start()
    {
        renderer = GetComponent<SpriteRenderer>();
    }


    void LateUpdate()
    {
        renderer.sprite = newLiftSprites[int.Parse(renderer.sprite.name)];
    }

    public void InsertNewLiftSprites(List<Sprite> reSkinSprites)
    {
        newLiftSprites = reSkinSprites;
    }
}
