/*
 * Keeps the construction crane sprites level with the top floor. Start places every crane from the
 * floor count in the save. After that, each call to UpdateAllConstructorPositionDuringGameScene
 * shifts them up by one floor height, so it must run exactly once per floor bought to stay
 * aligned.
 */
using UnityEngine;


/// <summary>
/// <para>Handle the position of constructor sprites</para>
/// 
/// <para>Public Functions</para>
/// <see cref="UpdateAllConstructorPositionDuringGameScene">UpdateAllConstructorPositionDuringGameScene </see>
/// </summary>
public class ConstructorHandler : MonoBehaviour
{
    #region Attributes
    [SerializeField] private SaveLoadData saveLoadData;
    [SerializeField] private Transform[] constructors;

    private int highestFloorIndex;
    #endregion

    #region Update Position of Constructor

    private void Start()
    {
        UpdateAllConstructorPositionUponStartingGame();
    }

    void UpdateAllConstructorPositionUponStartingGame()
    {
        // Update all constructors position correctly to the highest floor index of player data


        // 1) Get the highest index of the floors
        highestFloorIndex = saveLoadData.playerData.floors.Count-1;



        // 2) Set the Y position of the Constructor to the position of the highest floor
        for (int i = 0; i < constructors.Length; i++)
        {
            // Absolute placement: with three floors (index 2), y is 2 × _newFloorYOffset − 3.4,
            // and x is kept.
            constructors[i].position = new Vector2(constructors[i].position.x, ConstVariable._newFloorYOffset * highestFloorIndex - 3.4f);
        }

    }


    // When Player buys new Floor
    public void UpdateAllConstructorPositionDuringGameScene()
    {
        // Update All Constructor Positions
        // new Constructor Y-Position = Current Constructor Y-Position + Y-Offset
        for (int i = 0; i < constructors.Length; i++)
        {
            // Relative move, so it depends on the Start placement and on one call per new floor.
            constructors[i].position = new Vector2(constructors[i].position.x, constructors[i].position.y + ConstVariable._newFloorYOffset);
        }
    }
    #endregion
}
