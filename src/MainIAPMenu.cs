using UnityEngine;

public class MainIAPMenu : MenuScreenBase
{
    public GameObject returnButton;
    public RectTransform CoinTarget;
    public GameObject CoinMeter;
    private GameObject Drone1;
    private GameObject Drone2;
    private GameObject AnimateFromTop;
    private bool updatePosition = true;

    /// <summary>
    /// AnimateFromTop must be a direct child with this name, or the Find result throws.
    /// </summary>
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
        // Drones are fetched and reparented only once; later entries reuse them.
        if (Drone1 == null && Drone2 == null)
        {
            var drones = GetComponent<DroneMenuHandler>();
            Drone1 = drones.GetDroneObject(DroneMenuHandler.DroneType.IAP);
            Drone1.SetActive(true);
            // Position is set before reparenting; the parent assignment keeps world position, so
            // the offset is not local to AnimateFromTop.
            Drone1.transform.localPosition = new Vector3(-95f,-15f,0f);
            Drone1.transform.parent = AnimateFromTop.transform;

            Drone2 = drones.GetDroneObject(DroneMenuHandler.DroneType.Casino);
            Drone2.SetActive(true);
            Drone2.transform.localPosition = new Vector3(95f, 0f, 0f);
            Drone2.transform.parent = AnimateFromTop.transform;
        }
        base.WillEnterMenu();
        AnalyticsController.Event("Mode Selection Entered", new[] { "Menu" });

        // The black layer is hidden only from gamePhase 3 on.
        if (GameManager.Instance.PlayerData.gamePhase >= 3)
        {
            MenuHandlerScript.BlackLayer.SetActive(false);
        }
    }

    public override void WillExitMenu()
    {
        base.WillExitMenu();

        // Shop and casino buttons are disabled on exit so taps during the transition do nothing.
        MakeDronesUninteractable();
    }

    private void SetupCoins()
    {
        Vector3 v3 = Drone1.transform.position;
        v3.x = 0f;
        v3.y = 5f;
        Transform particles = CoinMeter.transform.Find("FlyingCoins");
        particles.position = v3;

        particles.GetComponent<ParticleAttraction>().RestoreDefaultPosition();

        GameManager.Instance.activeCoinMeter = CoinMeter;
        // This menu's coin meter becomes the target for coin effects with no delay; OnDisable
        // clears it.
        GameManager.Instance.delayCoins = 0f;
    }

    private void MakeDronesUninteractable()
    {
        if (Drone2 != null)
        {
            Drone2.GetComponent<CasinoMenu>().MakeButtonsInteractable(false);
        }
        if (Drone1 != null)
        {
            Drone1.GetComponent<IAPShopMenu>().MakeButtonsInteractable(false);
        }
    }
}
