using System;
using System.Collections.Generic;
using System.Reflection;
using MoreMountains.Feedbacks;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

// Scene 1 ("Game"), built in code the way its scene file would hold it: GameEvents, the GameManager and every manager
// it holds, the canvas with the HUD, shop, dice, menus and panels (GameSceneUI.cs), the block/entry/particle prefabs
// (GameScenePrefabs.cs), the camera rig and a ground box and an event box on the way.
// Awake order = creation order, Start order too: managers first, then the camera and the UI that read them.
public static partial class GameScene
{
    static GameManager gm;
    static GameObject canvas;
    static Camera mainCamera;
    static Camera canvasCamera;
    static GameModeManager gameModeManager;

    public static void Build()
    {
        UI.Add<GameEvents>("GameEvents");
        UI.Add<SettingsData>("SettingsData");

        AccountManager accountManager = UI.AccountManager();

        SoundManager soundManager = UI.SoundManager();

        // ---- managers ----
        gm = UI.Add<GameManager>("GameManager");
        gm.sequence = UI.Add<Sequence>("Sequence");
        gm.upgradeManager = UI.Add<UpgradeManager>("UpgradeManager");
        gm.diceManager = UI.Add<DiceManager>("DiceManager");
        gm.challengeManager = UI.Add<ChallengeManager>("ChallengeManager");
        gm.blockManager = UI.Add<BlockManager>("BlockManager");
        gm.monumentManager = UI.Add<MonumentManager>("MonumentManager");
        gm.monumentColorManager = UI.Add<MonumentColorManager>("MonumentColorManager");
        gm.specialTileManager = UI.Add<SpecialTileManager>("SpecialTileManager");
        gm.soundManager = soundManager;
        gm.rollManager = UI.Add<RollManager>("RollManager");
        gm.relicManager = UI.Add<RelicManager>("RelicManager");
        gm.accountManager = accountManager;
        gm.skinManager = UI.Add<SkinManager>("SkinManager");
        gm.achievementManager = UI.Add<AchievementManager>("AchievementManager");
        gameModeManager = UI.Add<GameModeManager>("GameModeManager");
        gameModeManager.journeyMonumentEntries = GameData.JourneyMonumentEntries;
        UI.Add<SimulationLogger>("SimulationLogger");
        BuildLeaderboards();

        // Scene values of the GameManager (the inspector's); writeLogs and enableDevHotkeys are off in the shipped
        // scene, the environment can turn them on (WRITE_LOGS=1, DEV_HOTKEYS=1).
        SetPrivate(gm, "rollsLeft", 10);
        SetPrivate(gm, "freeRefreshes", 3);
        gm.writeLogs = Environment.GetEnvironmentVariable("WRITE_LOGS") == "1";
        gm.enableDevHotkeys = Environment.GetEnvironmentVariable("DEV_HOTKEYS") == "1";

        BuildUpgradeManager(gm.upgradeManager);
        BuildBlockManager(gm.blockManager);
        gm.rollManager.costIntervals = GameData.CostIntervals;
        gm.rollManager.costIntervalsEasy = GameData.CostIntervalsEasy;
        gm.rollManager.wiggleCurve = Curve(0f, 0f, 0.25f, 1f, 0.75f, -1f, 1f, 0f);
        gm.relicManager.relicEntryPrefab = RelicEntryPrefab();
        gm.skinManager.blockManager = gm.blockManager;
        gm.skinManager.soundManager = soundManager;

        // ---- cameras ----
        BuildCameras();
        gm.canvasCamera = canvasCamera;

        // ---- canvas: HUD, shop, dice, menus (GameSceneUI.cs) ----
        BuildCanvas();
        gm.canvas = canvas;

        BuildFeel();
        BuildWorld();

        WireGameplay();
    }

    // ---- the seven boards the lose/win menus send the records to (same board names as the main menu's) ----
    static void BuildLeaderboards()
    {
        Transform parent = UI.Obj("Leaderboards").transform;
        gm.highestTileLeaderboardCasual = UI.Leaderboard("HighestTile_Casual", parent);
        gm.highestTileLeaderboardNormal = UI.Leaderboard("HighestTile_Normal", parent);
        gm.highestRollLeaderboardCasual = UI.Leaderboard("HighestRoll_Casual", parent);
        gm.highestRollLeaderboardNormal = UI.Leaderboard("HighestRoll_Normal", parent);
        gm.mayhemTimedCasual = UI.Leaderboard("MayhemTimed_Casual", parent);
        gm.mayhemTimedNormal = UI.Leaderboard("MayhemTimed_Normal", parent);
        gm.challengeLeaderboard = UI.Leaderboard("Challenge_Normal", parent);
    }

    // ---- upgrades ----
    static void BuildUpgradeManager(UpgradeManager upgradeManager)
    {
        upgradeManager.startingUpgrades = GameData.StartingUpgrades;
        upgradeManager.shopUpgradePool = GameData.ShopUpgrades;
        upgradeManager.allShopUpgrades = GameData.ShopTiers;
        upgradeManager.curseUpgrades = GameData.CurseUpgrades;
        upgradeManager.curseEffects = GameData.CurseEffects;
        upgradeManager.blessingEffects = GameData.BlessingEffects;
    }

    // ---- blocks ----
    static void BuildBlockManager(BlockManager blockManager)
    {
        blockManager.normalBlockPrefab = NormalBlockPrefab();
        blockManager.purpleBlockPrefab = PurpleBlockPrefab<PurpleBlock>("Purple Block");
        blockManager.rollBlockPrefab = PurpleBlockPrefab<PurpleBlock>("Roll Block");
        blockManager.energyBlockPrefab = PurpleBlockPrefab<EnergyBlock>("Energy Block");
        blockManager.refreshBlockPrefab = PurpleBlockPrefab<RefreshBlock>("Refresh Block");
        blockManager.multiplyBlockPrefab = PurpleBlockPrefab<MultiplyBlock>("Multiply Block");
        blockManager.curseBlockPrefab = PurpleBlockPrefab<CurseBlock>("Curse Block");
        blockManager.blessingBlockPrefab = PurpleBlockPrefab<CurseBlock>("Blessing Block");
        blockManager.smashParticleController = ParticlePrefab("Smash Particles");
        blockManager.deductionCurseParticleController = ParticlePrefab("Deduction Curse Particles");
        blockManager.spawnParticleController = null; // the SPAWN skin's (SkinManager); none by default

        blockManager.darkMaterial = UI.Material("Dark Block");
        blockManager.lightMaterial = UI.Material("Light Block");
        blockManager.finalYellowBlockMaterial = UI.Material("Final Yellow Block");
        blockManager.yellowUnlockedMaterial = UI.Material("Yellow Unlocked Block");
        blockManager.yellowLockedMaterial = UI.Material("Yellow Locked Block");
        blockManager.yellowUnlockableMaterial = UI.Material("Yellow Unlockable Block");
        blockManager.invisibleBlockMaterial = UI.Material("Invisible Block");
        blockManager.splitBlockMaterial = UI.Material("Split Block");
        blockManager.multiplyBlockMaterial2 = UI.Material("Multiply Block 2");
    }

    // ---- cameras ----
    static void BuildCameras()
    {
        // The rig moves along the blocks (CameraControllerv2 drives its Rigidbody); the camera looks down at it.
        GameObject rig = UI.Obj("Camera Rig");
        Rigidbody rb = rig.AddComponent<Rigidbody>();
        rb.useGravity = false;
        CameraControllerv2 controller = rig.AddComponent<CameraControllerv2>();
        controller.speed = 1.5f;
        controller.originalSize = 4.3f;

        GameObject cameraObject = UI.Obj("Main Camera", rig.transform);
        cameraObject.tag = "MainCamera";
        cameraObject.transform.localPosition = new Vector3(-10f, 10f, -10f); // isometric, looking at the rig
        cameraObject.transform.localRotation = Quaternion.Euler(35.264f, 45f, 0f);
        mainCamera = cameraObject.AddComponent<Camera>();
        mainCamera.orthographic = true;
        mainCamera.orthographicSize = 4.3f;
        controller.mainCamera = mainCamera;
        AddPointer(cameraObject);

        GameObject canvasCameraObject = UI.Obj("Canvas Camera");
        canvasCamera = canvasCameraObject.AddComponent<Camera>();
        canvasCamera.orthographic = true;
    }

    // ---- Feel: camera shakes and the post-process volume ----
    static void BuildFeel()
    {
        FeelManager feel = UI.Add<FeelManager>("FeelManager");
        feel.rollPlayer = FeedbackPlayer("Roll Feedback", feel.transform, false);
        feel.roll20Player = FeedbackPlayer("Roll 20 Feedback", feel.transform, false);
        feel.chooseRelicPlayer = FeedbackPlayer("Choose Relic Feedback", feel.transform, true);
        feel.chooseRelicEndPlayer = FeedbackPlayer("Choose Relic End Feedback", feel.transform, false);
        feel.rollCurve = Curve(0f, 0f, 1f, 1f);
        feel.leanSmash = UI.Obj("Lean Smash", feel.transform);

        Volume volume = UI.Add<Volume>("Global Volume", feel.transform);
        volume.profile = ScriptableObject.CreateInstance<VolumeProfile>();
        volume.profile.components.Add(ScriptableObject.CreateInstance<Vignette>());
        volume.profile.components.Add(ScriptableObject.CreateInstance<Bloom>());
        volume.profile.components.Add(ScriptableObject.CreateInstance<LensDistortion>());
        feel.volume = volume;
    }

    static MMF_Player FeedbackPlayer(string name, Transform parent, bool looper)
    {
        MMF_Player player = UI.Add<MMF_Player>(name, parent);
        player.FeedbacksList.Add(new MMF_CameraShake());
        if (looper) player.FeedbacksList.Add(new MMF_Looper());
        return player;
    }

    // ---- the world on the way: a ground box that lifts the ground of the block over it, an event box that wakes up
    // falling rocks when a block enters it ----
    static void BuildWorld()
    {
        // A raised bit of ground under tile 10 (z 12.5): it lifts that block's ground by its top (0.25).
        GameObject groundBox = UI.Obj("Ground Box");
        groundBox.transform.position = new Vector3(0f, 0f, 12.5f);
        BoxCollider groundCollider = groundBox.AddComponent<BoxCollider>();
        groundCollider.size = new Vector3(3f, 0.5f, 1.25f);
        groundCollider.isTrigger = true;
        groundBox.AddComponent<GroundBox>().isSingleBlock = true;

        GameObject rocks = UI.Obj("Falling Rocks");
        rocks.transform.position = new Vector3(2f, 3f, 25f);
        for (int i = 1; i <= 3; i++)
        {
            GameObject rock = UI.Obj("Rock " + i, rocks.transform);
            rock.transform.localPosition = new Vector3(i * 0.5f, 0f, 0f);
            rock.AddComponent<MeshRenderer>().material = UI.Material("Rock");
            Rigidbody rockBody = rock.AddComponent<Rigidbody>();
            rockBody.isKinematic = true;
        }
        TextMeshPro rockSign = UI.Add<TextMeshPro>("Rockfall Sign", rocks.transform);
        rockSign.text = "Rockfall!";

        GameObject eventBoxObject = UI.Obj("Event Box");
        eventBoxObject.transform.position = new Vector3(0f, 0.5f, 25f);
        BoxCollider eventCollider = eventBoxObject.AddComponent<BoxCollider>();
        eventCollider.size = new Vector3(2f, 2f, 1f);
        eventCollider.isTrigger = true;
        EventBox eventBox = eventBoxObject.AddComponent<EventBox>();
        eventBox.hideObjectsOnStart = true;
        eventBox.activateObjects = new List<GameObject> { rocks };
        eventBox.onHitEventBox = new UnityEvent();
        eventBox.onHitEventBox.AddListener(() => eventBox.SetGameObjects(true));
        eventBox.onHitEventBox.AddListener(() => eventBox.EnableRigidBodies(true));
        eventBox.onHitEventBox.AddListener(() => eventBox.AddForce(100));
        eventBox.onHitEventBox.AddListener(() => SoundManager.instance.PlaySound("SMASH"));
    }

    // the new gameplay classes' scene fields
    static void WireGameplay()
    {
        MonumentManager monumentManager = gm.monumentManager;
        monumentManager.standardMonumentEntries = GameData.StandardMonumentEntries;
        monumentManager.mayhemMonumentEntries = GameData.MayhemMonumentEntries;
        monumentManager.gameModeManager = gameModeManager;

        MonumentColorManager colorManager = gm.monumentColorManager;
        colorManager.cameraOffset = -10f; // the camera stands 10 behind (z) the point the rig follows
        colorManager.tileTypeTextColorBehaviors = new List<TileTypeTextColorBehavior>
        {
            new TileTypeTextColorBehavior(TileType.LIGHT) { useBlackText = true },
            new TileTypeTextColorBehavior(TileType.DARK) { useBlackText = false },
        };
    }

    // The pointer: raycasts from the main camera under the mouse (tooltips of blocks, clicks on blocks).
    static void AddPointer(GameObject cameraObject)
    {
        cameraObject.AddComponent<BlockPointer>();
    }

    // ---- helpers ----
    static AnimationCurve Curve(params float[] timeValue)
    {
        AnimationCurve curve = new AnimationCurve();
        for (int i = 0; i + 1 < timeValue.Length; i += 2) curve.AddKey(timeValue[i], timeValue[i + 1]);
        return curve;
    }

    // The hold-to-repeat buttons (buy rolls, refresh): an EventTrigger calls Hold... on pointer down, LetGo... on pointer up.
    static void HoldTrigger(GameObject go, UnityAction onDown, UnityAction onUp)
    {
        EventTrigger trigger = go.AddComponent<EventTrigger>();
        EventTrigger.Entry down = new EventTrigger.Entry { eventID = EventTriggerType.PointerDown };
        down.callback.AddListener(data => onDown());
        trigger.triggers.Add(down);
        EventTrigger.Entry up = new EventTrigger.Entry { eventID = EventTriggerType.PointerUp };
        up.callback.AddListener(data => onUp());
        trigger.triggers.Add(up);
    }

    static void SetPrivate(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }
}
