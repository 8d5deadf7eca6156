using UnityEngine;

public static class UIResourceTextures
{
    public enum KongSprites
    {
        stickerMonkeyFriendly,
        stickerMonkeyProud,
        stickerMonkeyHurt,
        stickerMonkeyCurious,
    }

    private const string RESOURCE_PATH_KONGS = "UI/Kongs/";
    private const string RESOURCE_PATH_EVENTS = "UI/Events/";

    public static Sprite GetKongSprite(KongSprites kong)
    {
        return GetKongSprite(kong.ToString());
    }

    public static Sprite GetKongSprite(string kong)
    {
        return Resources.Load<Sprite>(RESOURCE_PATH_KONGS + kong);
    }

    public static Sprite GetEventSprite(string icon)
    {
        return Resources.Load<Sprite>(RESOURCE_PATH_EVENTS + icon);
    }
}
