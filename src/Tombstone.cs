/// <summary>
/// A marker left in the map; GameManager and SpriteManager only keep lists of them, and nothing
/// places one yet.
/// </summary>
public class Tombstone
{
}
