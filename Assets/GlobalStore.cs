/// <summary>
/// The data shared by every screen.
/// </summary>
public class GlobalStore
{
    public UserDataStore userData;
    public LevelStore level = new LevelStore();
}
