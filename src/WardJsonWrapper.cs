/// <summary>
/// Serializable container for a single WardData.
/// </summary>
[System.Serializable]
public class WardJsonWrapper
{
	public WardData wardData;
}
