/*
 * Menu screen that hosts the shop and casino drone objects. On the first WillEnterMenu it fetches
 * both drones from the attached DroneMenuHandler and parents them under the AnimateFromTop child
 * found in Awake; later entries reuse them. WillExitMenu turns off the drones' buttons, and
 * OnDisable clears the GameManager's active coin meter.
 */
using UnityEngine;

public class MainIAPMenu : MenuScreenBase
{
    public GameObject returnButton;
    public RectTransform CoinTarget;
    public GameObject CoinMeter;
    private GameObject IAPDrone;
    private GameObject CasinoDrone;
    private GameObject AnimateFromTop;
    private bool updatePosition = true;

    protected override void Awake()
    {
        base.Awake();
        if (AnimateFromTop == null)
        {
            AnimateFromTop = transform.Find("AnimateFromTop").gameObject;
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        if (GameManager.Instance != null)
        {
            GameManager.Instance.activeCoinMeter = null;
        }
    }

    public override void WillEnterMenu()
    {
        // Both drone fields are null only before the first entry, so this setup runs once per
        // instance.
        if (IAPDrone == null && CasinoDrone == null)
        {
            var droneMenuHandler = GetComponent<DroneMenuHandler>();
            IAPDrone = droneMenuHandler.GetDroneObject(DroneMenuHandler.DroneType.IAP);
            IAPDrone.SetActive(true);
            // The local position is set before reparenting, and assigning transform.parent keeps
            // the world position, so the drone stays where this offset placed it under its
            // previous parent.
            IAPDrone.transform.localPosition = new Vector3(-95f,-15f,0f);
            IAPDrone.transform.parent = AnimateFromTop.transform;

            CasinoDrone = droneMenuHandler.GetDroneObject(DroneMenuHandler.DroneType.Casino);
            CasinoDrone.SetActive(true);
            CasinoDrone.transform.localPosition = new Vector3(95f, 0f, 0f);
            CasinoDrone.transform.parent = AnimateFromTop.transform;
        }
        base.WillEnterMenu();
        AnalyticsController.Event("Mode Selection Entered", new[] { "Menu" });

        // From game phase 3 onward, the menu handler's black layer is hidden on entry.
        if (GameManager.Instance.PlayerData.gamePhase >= 3)
        {
            MenuHandlerScript.BlackLayer.SetActive(false);
        }
    }

    public override void WillExitMenu()
    {
        base.WillExitMenu();

        MakeDronesUninteractable();
    }

    private void SetupCoins()
    {
        // Only the drone's z is kept; the particles go to x 0, y 5 in world space, and CoinMeter
        // is then registered as the coin target with no delay.
        Vector3 flyingCoinsPosition = IAPDrone.transform.position;
        flyingCoinsPosition.x = 0f;
        flyingCoinsPosition.y = 5f;
        Transform particles = CoinMeter.transform.Find("FlyingCoins");
        particles.position = flyingCoinsPosition;

        particles.GetComponent<ParticleAttraction>().RestoreDefaultPosition();

        GameManager.Instance.activeCoinMeter = CoinMeter;
        GameManager.Instance.delayCoins = 0f;
    }

    private void MakeDronesUninteractable()
    {
        // The null checks cover exits that happen before the drones have been set up.
        if (CasinoDrone != null)
        {
            CasinoDrone.GetComponent<CasinoMenu>().MakeButtonsInteractable(false);
        }
        if (IAPDrone != null)
        {
            IAPDrone.GetComponent<IAPShopMenu>().MakeButtonsInteractable(false);
        }
    }
}
