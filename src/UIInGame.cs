/// <summary>
/// The screen over a run; it shows the event's collectible counter while the event has one.
/// </summary>
public class UIInGame : UIScreen
{
    public int CollectibleCount { get; private set; }
    public bool IsCollectibleCounterShowing { get; private set; }

    void OnEnable()
    {
        IsCollectibleCounterShowing = Game.LiveEvents.ShouldShowCollectibleCount();
        CollectibleCount = Game.LiveEvents.GetNumCollectiblesGot();
    }

    public void UpdateCollectibleCount(int count)
    {
        CollectibleCount = count;
    }

    public void HideCollectableCounter()
    {
        IsCollectibleCounterShowing = false;
    }
}
