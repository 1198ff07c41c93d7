/// <summary>
/// Events sent through LANRIDOREventManager.
/// </summary>
public enum LANRIDOREvent
{
    UPDATE_GUI,
}
