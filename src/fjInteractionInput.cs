/// <summary>
/// One frame of the pickup, drop and throw input of fjCharacterInteraction.
/// </summary>
[System.Serializable]
public class fjInteractionInput
{
	public bool throwItem;
	public bool drop;
	public bool pickup;
}
