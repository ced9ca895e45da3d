/// <summary>
/// Serializable record of whether one furniture piece has been built.
/// </summary>
[System.Serializable]
public class Furniture
{
    public bool isBuild = false;

}
