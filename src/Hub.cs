/*
 * Holds scene references that other services reach through Service<Hub>: the input trigger, the
 * canvas scaler, the player images that skins replace, and the PlayerPrefs key names.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Hub : Service<Hub> 
{
    public EventTrigger inputEventTrigger;

    public CanvasScaler canvasScaler;

    public Image[] playerBallon;
    public Image playerLine;
    public Image playerHead;
    public Image playerLegs;

    public string facebookConnectedPlayerPrefsKey = "FacebookConnected";
    public string facebookRefusedPlayerPrefsKey = "RefusedFacebookLogin";
    public string coinsPlayerPrefsKey = "CoinsValue";
}
