/// <summary>
/// A state that a station passenger may pick, with its weight out of the list's total.
/// </summary>
[System.Serializable]
public class StatusCollector {
    public Status status;
    public int prob;
}
