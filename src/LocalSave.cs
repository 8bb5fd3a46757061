/// <summary>
/// The settings that LocalSaveService keeps in its JSON file.
/// </summary>
public class LocalSave
{
    public bool musicLock;
    public bool soundLock;
    public string lastGetTime;
}
