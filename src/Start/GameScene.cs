/*
 * Creates the objects of the game scene in code and links them: event and settings objects, the
 * GameManager and its managers, leaderboards, cameras, canvas, feedback effects, world props and
 * monument wiring. The GameData lists are assigned by reference, so they must be built before
 * Build runs. Objects are created in the listed order, which sets their Awake and Start order. The
 * static fields pass the GameManager, canvas, cameras and mode manager between the helper methods.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using MoreMountains.Feedbacks;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

// Scene 1 ("Game"), built the way its scene file would hold it; Awake and Start order is creation order.
public static partial class GameScene
{
    /// <summary>
    /// These are set during Build and read by the later helpers, so the helpers depend on Build's
    /// call order.
    /// </summary>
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

        // Each manager is created and then stored on the GameManager. The sound and account
        // managers come from UI helpers and are shared with SkinManager below.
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
        // Only the journey entries are set here; the standard and mayhem entries go to
        // MonumentManager in WireGameplay.
        gameModeManager.journeyMonumentEntries = GameData.JourneyMonumentEntries;
        UI.Add<SimulationLogger>("SimulationLogger");
        // The seven boards are assigned by index 0 to 6, so the array order from UI.Leaderboards
        // must match this mapping.
        LeastSquares.SteamLeaderboard[] boards = UI.Leaderboards();
        gm.highestTileLeaderboardCasual = boards[0];
        gm.highestTileLeaderboardNormal = boards[1];
        gm.highestRollLeaderboardCasual = boards[2];
        gm.highestRollLeaderboardNormal = boards[3];
        gm.mayhemTimedCasual = boards[4];
        gm.mayhemTimedNormal = boards[5];
        gm.challengeLeaderboard = boards[6];

        // writeLogs and enableDevHotkeys are off in the shipped scene; WRITE_LOGS=1, DEV_HOTKEYS=1 turn them on.
        SetPrivate(gm, "rollsLeft", 10);
        // Each game starts with 10 rolls and 3 free refreshes, written through reflection.
        SetPrivate(gm, "freeRefreshes", 3);
        // Only the exact string "1" enables a flag. An unset variable returns null and leaves the
        // flag off.
        gm.writeLogs = Environment.GetEnvironmentVariable("WRITE_LOGS") == "1";
        gm.enableDevHotkeys = Environment.GetEnvironmentVariable("DEV_HOTKEYS") == "1";

        BuildUpgradeManager(gm.upgradeManager);
        BuildBlockManager(gm.blockManager);
        gm.rollManager.costIntervals = GameData.CostIntervals;
        gm.rollManager.costIntervalsEasy = GameData.CostIntervalsEasy;
        // The keys are (0,0), (0.25,1), (0.75,-1) and (1,0), making one full swing up, down and
        // back to rest.
        gm.rollManager.wiggleCurve = Curve(0f, 0f, 0.25f, 1f, 0.75f, -1f, 1f, 0f);
        gm.relicManager.relicEntryPrefab = RelicEntryPrefab();
        gm.skinManager.blockManager = gm.blockManager;
        gm.skinManager.soundManager = soundManager;

        // Cameras are built before the canvas, and canvasCamera is stored on the GameManager.
        BuildCameras();
        gm.canvasCamera = canvasCamera;

        BuildCanvas();
        gm.canvas = canvas;

        BuildFeel();
        BuildWorld();

        WireGameplay();
    }

    static void BuildUpgradeManager(UpgradeManager upgradeManager)
    {
        upgradeManager.startingUpgrades = GameData.StartingUpgrades;
        upgradeManager.shopUpgradePool = GameData.ShopUpgrades;
        upgradeManager.allShopUpgrades = GameData.ShopTiers;
        upgradeManager.curseUpgrades = GameData.CurseUpgrades;
        upgradeManager.curseEffects = GameData.CurseEffects;
        upgradeManager.blessingEffects = GameData.BlessingEffects;
    }

    static void BuildBlockManager(BlockManager blockManager)
    {
        // Only the normal block goes through GameData.BlockPrefab; the rest use PurpleBlockPrefab.
        // Roll Block uses the plain PurpleBlock component, and Blessing Block shares CurseBlock
        // with Curse Block, so only the prefab name tells them apart.
        blockManager.normalBlockPrefab = GameData.BlockPrefab<NormalBlock>("Normal Block").gameObject;
        blockManager.purpleBlockPrefab = PurpleBlockPrefab<PurpleBlock>("Purple Block");
        blockManager.rollBlockPrefab = PurpleBlockPrefab<PurpleBlock>("Roll Block");
        blockManager.energyBlockPrefab = PurpleBlockPrefab<EnergyBlock>("Energy Block");
        blockManager.refreshBlockPrefab = PurpleBlockPrefab<RefreshBlock>("Refresh Block");
        blockManager.multiplyBlockPrefab = PurpleBlockPrefab<MultiplyBlock>("Multiply Block");
        blockManager.curseBlockPrefab = PurpleBlockPrefab<CurseBlock>("Curse Block");
        blockManager.blessingBlockPrefab = PurpleBlockPrefab<CurseBlock>("Blessing Block");
        blockManager.smashParticleController = Host.NewPrefab("Smash Particles").AddComponent<ParticleController>();
        blockManager.deductionCurseParticleController = Host.NewPrefab("Deduction Curse Particles").AddComponent<ParticleController>();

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

    // The rig moves along the blocks (CameraControllerv2 drives its Rigidbody); the camera looks down at it.
    static void BuildCameras()
    {
        // The rig's Rigidbody has gravity off, so it moves only when the controller drives it.
        GameObject rig = UI.Obj("Camera Rig");
        Rigidbody rb = rig.AddComponent<Rigidbody>();
        rb.useGravity = false;
        CameraControllerv2 controller = rig.AddComponent<CameraControllerv2>();
        controller.speed = 1.5f;
        controller.originalSize = 4.3f;

        GameObject cameraObject = UI.Obj("Main Camera", rig.transform);
        cameraObject.tag = "MainCamera";
        // From the offset (-10, 10, -10), a yaw of 45° and a pitch of 35.264° point the camera
        // straight back at the rig. The pitch is atan(10 / √200) = atan(1/√2) ≈ 35.264°, the
        // isometric angle.
        cameraObject.transform.localPosition = new Vector3(-10f, 10f, -10f);
        cameraObject.transform.localRotation = Quaternion.Euler(35.264f, 45f, 0f);
        mainCamera = cameraObject.AddComponent<Camera>();
        mainCamera.orthographic = true;
        // 4.3 equals controller.originalSize, so the camera starts at the size the controller
        // treats as its base.
        mainCamera.orthographicSize = 4.3f;
        controller.mainCamera = mainCamera;
        cameraObject.AddComponent<BlockPointer>();

        // The canvas camera is not parented to the rig, so it stays still while the main camera
        // moves.
        GameObject canvasCameraObject = UI.Obj("Canvas Camera");
        canvasCamera = canvasCameraObject.AddComponent<Camera>();
        canvasCamera.orthographic = true;
    }

    static void BuildFeel()
    {
        FeelManager feel = UI.Add<FeelManager>("FeelManager");
        // Each player holds a camera shake. Only the choose-relic player also gets a looper.
        feel.rollPlayer = FeedbackPlayer("Roll Feedback", feel.transform, false);
        feel.roll20Player = FeedbackPlayer("Roll 20 Feedback", feel.transform, false);
        feel.chooseRelicPlayer = FeedbackPlayer("Choose Relic Feedback", feel.transform, true);
        feel.chooseRelicEndPlayer = FeedbackPlayer("Choose Relic End Feedback", feel.transform, false);
        // A straight line from (0,0) to (1,1).
        feel.rollCurve = Curve(0f, 0f, 1f, 1f);
        feel.leanSmash = UI.Obj("Lean Smash", feel.transform);

        Volume volume = UI.Add<Volume>("Global Volume", feel.transform);
        // The profile is created here with vignette, bloom and lens distortion overrides added,
        // and FeelManager gets the Volume holding it.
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

    // A raised bit of ground under tile 10 that lifts its block, and an event box that wakes falling rocks.
    static void BuildWorld()
    {
        // The trigger is 3 wide, 0.5 high and 1.25 deep, centred at z 12.5.
        GameObject groundBox = UI.Obj("Ground Box");
        groundBox.transform.position = new Vector3(0f, 0f, 12.5f);
        BoxCollider groundCollider = groundBox.AddComponent<BoxCollider>();
        groundCollider.size = new Vector3(3f, 0.5f, 1.25f);
        groundCollider.isTrigger = true;
        groundBox.AddComponent<GroundBox>().isSingleBlock = true;

        GameObject rocks = UI.Obj("Falling Rocks");
        rocks.transform.position = new Vector3(2f, 3f, 25f);
        // Rocks sit at local x 0.5, 1.0 and 1.5. Kinematic bodies stay in place until the event
        // box enables their rigid bodies.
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
        // The box sits at z 25, level with the rocks. hideObjectsOnStart keeps the rocks hidden
        // until it is hit.
        eventBoxObject.transform.position = new Vector3(0f, 0.5f, 25f);
        BoxCollider eventCollider = eventBoxObject.AddComponent<BoxCollider>();
        eventCollider.size = new Vector3(2f, 2f, 1f);
        eventCollider.isTrigger = true;
        EventBox eventBox = eventBoxObject.AddComponent<EventBox>();
        eventBox.hideObjectsOnStart = true;
        eventBox.activateObjects = new List<GameObject> { rocks };
        // Listeners run in the order added: show the rocks, turn on their physics, push them with
        // force 100, then play the smash sound.
        eventBox.onHitEventBox.AddListener(() => eventBox.SetGameObjects(true));
        eventBox.onHitEventBox.AddListener(() => eventBox.EnableRigidBodies(true));
        eventBox.onHitEventBox.AddListener(() => eventBox.AddForce(100));
        eventBox.onHitEventBox.AddListener(() => SoundManager.instance.PlaySound("SMASH"));
    }

    static void WireGameplay()
    {
        MonumentManager monumentManager = gm.monumentManager;
        monumentManager.standardMonumentEntries = GameData.StandardMonumentEntries;
        monumentManager.mayhemMonumentEntries = GameData.MayhemMonumentEntries;
        monumentManager.gameModeManager = gameModeManager;

        MonumentColorManager colorManager = gm.monumentColorManager;
        // -10 is the same value as the main camera's local x and z offset on the rig.
        colorManager.cameraOffset = -10f;
        colorManager.tileTypeTextColorBehaviors = new List<TileTypeTextColorBehavior>
        {
            new TileTypeTextColorBehavior(TileType.LIGHT) { useBlackText = true },
            new TileTypeTextColorBehavior(TileType.DARK),
        };
    }

    static AnimationCurve Curve(params float[] timeValue)
    {
        AnimationCurve curve = new AnimationCurve();
        // Reads values as (time, value) pairs. i + 1 < Length drops an unpaired last value, so
        // Curve(0, 0, 1) adds only the key (0,0).
        for (int i = 0; i + 1 < timeValue.Length; i += 2) curve.AddKey(timeValue[i], timeValue[i + 1]);
        return curve;
    }

    static void SetPrivate(object target, string field, object value)
    {
        // Public and non-public instance fields are both searched. If no field has that name,
        // GetField returns null and the call throws NullReferenceException; a value whose type
        // does not match the field makes SetValue throw ArgumentException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }
}
