// The game scene and the run's assets, as the editor would hold them: models and controllers with the
// fewest designer values that let a run play (the start and the tests both build it from here).
using Product;
using Product.Effects;
using Product.Gameplay;
using Product.Gameplay.Difficulty;
using Product.Gameplay.Entities;
using Product.Gameplay.Spawning;
using Product.Gameplay.Stages;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Zaltarex;
using Zaltarex.Animation;
using Zaltarex.Gameplay;
using Zaltarex.Gameplay.UI;
using Zaltarex.Locale;
using Zaltarex.UI;
using static Zaltarex.Utils.MathsUtils;

/// <summary>
/// Builds the run's models, controllers and game-scene objects in code, in place of edited assets.
/// Field initializers and the constructor create the models. Entity and gun-effect prefabs are
/// placed under an inactive holder that survives scene loads. Services lists eight models for the
/// ServiceLocator, and Assets lists the lifecycle assets. Build must run after the constructor,
/// inside the scene load, because it uses Art, Spawning and Stage and sets Hero, EntitiesController
/// and Input. Asset and Set fill fields from name/value pairs through PlayerLoop.SetField.
/// </summary>
public class GameScene
{
	public readonly GameRunModel Run = Asset<GameRunModel>();
	public readonly StageModel Stage = Asset<StageModel>();
	/// <summary>
	/// A group is three stages. The coin-monster chance starts at 0, and Program raises it to 1.
	/// The FTUE and fixed stage lists are empty.
	/// </summary>
	public readonly StageSettingsModel Settings = Asset<StageSettingsModel>("stagesInGroup", 3, "coinMonsterChance", 0f, "ftueStages", new StageModel[0], "fixedStages", new StageModel[0]);
	public readonly StageGroupModel Group = Asset<StageGroupModel>();
	/// <summary>
	/// Targeting starts straight up, at (0, 1).
	/// </summary>
	public readonly TargetingModel Targeting = Asset<TargetingModel>("defaultTargetPosition", new Vector2(0f, 1f));
	/// <summary>
	/// There are four spawn sectors, each between 20 and 70 degrees wide, with a 40-degree gap
	/// between one sector and the next. Each sector gets 2 to 3 spawn points.
	/// </summary>
	public readonly SpawningModel Spawning = Asset<SpawningModel>("spawnPointsPerSector", new IntRange { min = 2, max = 3 }, "sectorAngles",
		new[] { new FloatRange { min = 20, max = 70 }, new FloatRange { min = 110, max = 160 }, new FloatRange { min = 200, max = 250 }, new FloatRange { min = 290, max = 340 } });
	public readonly GlobalDifficultyModel Difficulty;
	public readonly EntitiesModel Entities;
	public readonly EquippedGunModel Gun;
	public readonly CoinsItemsCategoryModel CoinGuns;
	public readonly BossMonsterModel Boss;
	/// <summary>
	/// Monsters and blobs have 1 hp and the boss has 3. Type gives all three a rising progress
	/// curve from 0 to 1.
	/// </summary>
	public readonly EntityTypeModel MonsterType = Type(1), BlobType = Type(1), BossType = Type(3);
	/// <summary>
	/// The coin monster's curve runs the other way, from 1 down to 0.
	/// </summary>
	public readonly EntityTypeModel CoinMonsterType = Asset<EntityTypeModel>("maxHp", 1, "progressOverTime", AnimationCurve.Linear(0f, 1f, 1f, 0f));
	public readonly SkeletonDataAsset Art = Asset<SkeletonDataAsset>();
	public readonly GameRunController RunController = Asset<GameRunController>();
	public readonly GamePauseController Pause = Asset<GamePauseController>();

	/// <summary>
	/// Inactive and kept across loads, so the prefabs under it never wake.
	/// </summary>
	readonly GameObject prefabs = new GameObject("Prefabs");

	public MainBlobController Hero { get; private set; }
	public EntitiesController EntitiesController { get; private set; }
	public GameInputCapture Input { get; private set; }

	public GameScene()
	{
		prefabs.SetActive(false);
		Object.DontDestroyOnLoad(prefabs);
		// GlobalDifficultyModel blends these two models stage by stage. Its stagesToHardest is not
		// set here, so it keeps 50. Example: stage 26 gives t = 25/49 ≈ 0.51 and a desired stage
		// time of about 6 + 14 × 0.51 ≈ 13.1 s.
		var easy = new StageDifficultyModel { DesiredStageTime = 6f, AfterMonsterReactionTime = new FloatRange { min = 1f, max = 1.5f }, AfterBlobReactionTime = new FloatRange { min = 1.5f, max = 2f }, BlobsPercentOutOfTotalEntities = 0.2f };
		var hard = new StageDifficultyModel { DesiredStageTime = 20f, AfterMonsterReactionTime = new FloatRange { min = 0.5f, max = 0.8f }, AfterBlobReactionTime = new FloatRange { min = 0.8f, max = 1.2f }, BlobsPercentOutOfTotalEntities = 0.3f };
		Difficulty = Asset<GlobalDifficultyModel>("firstStageDifficulty", easy, "hardestDifficulty", hard);
		// The boss prefab is created first because the EntitiesModel call below needs it for its
		// bossesPrefabs array.
		var bossPrefab = Entity<MonsterEntityController>("Boss", BossType, false);
		Entities = Asset<EntitiesModel>("blobPrefab", Entity<EntityController>("Blob", BlobType, true), "normalMonsterPrefab", Entity<MonsterEntityController>("Monster", MonsterType, false),
			"normalCoinMonsterPrefab", Entity<CoinMonsterEntityController>("CoinMonster", CoinMonsterType, false), "bossesPrefabs", new EntityController[] { bossPrefab });
		// The boss stage uses the boss type with the first-stage (easy) difficulty.
		var bossStage = Asset<StageModel>("MonsterType", BossType, "DifficultyModel", easy);
		Boss = Asset<BossMonsterModel>("entityType", BossType, "bossStageModel", bossStage, "bossName", Asset<LocalizedTextModel>("text", "Gloomfang"));

		// Pistol and rifle share one effects prefab, whose muzzle is a child object.
		var gunEffects = Prefab("Pistol effects").AddComponent<GunEffectsController>();
		var muzzle = new GameObject("Muzzle");
		muzzle.transform.SetParent(gunEffects.transform);
		PlayerLoop.SetField(gunEffects, "muzzleTransfom", muzzle.transform);
		var pistol = Asset<GunModel>("gunName", "Pistol", "gunEffectsPrefab", gunEffects);
		pistol.name = "Pistol";
		var rifle = Asset<GunModel>("gunName", "Rifle", "gunEffectsPrefab", gunEffects);
		rifle.name = "Rifle";
		// The pistol's group sets no price. The rifle's group costs 100, and each panel's random
		// price list holds only 100.
		CoinGuns = Asset<CoinsItemsCategoryModel>("randomItemPricesPerPanel", new[] { 100 }, "itemsGroups", new[]
			{ new CoinsItemsCategoryModel.CoinsItemsGroup { items = new Object[] { pistol } }, new CoinsItemsCategoryModel.CoinsItemsGroup { items = new Object[] { rifle }, price = 100 } });
		// The pistol is equipped at the start. The catalogue holds only the coin guns category.
		Gun = Asset<EquippedGunModel>("initialEquippedGun", pistol, "catalogueModel", Asset<ItemsCatalogueModel>("itemsCategories", new Object[] { CoinGuns }));
	}

	/// <summary>The models the ServiceLocator hands out.</summary>
	public ServiceLocator.Service[] Services()
	{
		// Spawning, Boss and the entity types are not services. Other code reaches them only
		// through the fields of these models.
		return new[] { Service<GameRunModel>(Run), Service<StageModel>(Stage), Service<StageSettingsModel>(Settings), Service<StageGroupModel>(Group),
			Service<TargetingModel>(Targeting), Service<GlobalDifficultyModel>(Difficulty), Service<EntitiesModel>(Entities), Service<EquippedGunModel>(Gun) };
	}

	/// <summary>The assets GameController runs through the game's lifecycle.</summary>
	public ZaltarexScriptableObject[] Assets()
	{
		// Each call creates a new StageGroupController, while the other five assets are the same
		// instances every time.
		return new ZaltarexScriptableObject[] { Targeting, Gun, Boss, Asset<StageGroupController>("model", Group), RunController, Pause };
	}

	/// <summary>The objects of the game scene: time, camera, hero, stage, spawner, entities and the touch surface.</summary>
	public void Build()
	{
		new GameObject("Time", typeof(TimeManager));
		var camera = new GameObject("Main Camera", typeof(Camera), typeof(LayeredShaker));
		camera.tag = "MainCamera";
		// The camera is tagged MainCamera, and GameReferences also holds a direct reference to its
		// Camera component.
		camera.AddComponent<GameReferences>().mainCamera = camera.GetComponent<Camera>();

		var hero = new GameObject("Hero");
		// The hero stays inactive while its components are added and filled. Unity defers Awake on
		// an inactive object until it is activated again.
		hero.SetActive(false);
		var heroPlayer = Skeleton(hero);
		var attacher = hero.AddComponent<SkeletonAttachmentsUtility>();
		PlayerLoop.SetField(hero.AddComponent<SpineIKMatcher>(), "targetBoneName", "aim");
		var menuAnimator = hero.AddComponent<MainBlobMenuAnimationController>();
		PlayerLoop.SetField(menuAnimator, "animationPlayer", heroPlayer);
		// Maps the menu and shop idle states to skeleton animation names.
		Set(menuAnimator, "MenuIdle", "idle_menu", "ShopIdle", "idle_shop");
		var aimLine = new GameObject("Aim line").AddComponent<LineRendererEffect>();
		aimLine.transform.SetParent(hero.transform);
		var gunMuzzle = new GameObject("Gun bone");
		gunMuzzle.transform.SetParent(hero.transform);
		Hero = hero.AddComponent<MainBlobController>();
		// Slot, attachment and animation names must match the skeleton data in Art. Shots are at
		// least 0.25 s apart.
		Set(Hero, "gunMuzzle", gunMuzzle.transform, "skeletonAttacher", attacher, "minimalShootDelay", 0.25f, "animationPlayer", heroPlayer, "menuAnimator", menuAnimator, "aimLine", aimLine,
			"gunSlotOver", "gun_over", "gunSlotUnder", "gun_under", "gunAttachmentOver", "gun", "gunAttachmentUnder", "gun", "equipGunAnimation", "equip", "shootAnimation", "shoot",
			"gameStartAnimation", "start", "continueAnimation", "revive");
		// Activating the hero wakes all its components with their fields already set.
		hero.SetActive(true);

		new GameObject("Stage", typeof(StageController));
		var spawner = new GameObject("Spawner").AddComponent<SpawningController>();
		// Pooled entities are parented under the spawner's own transform.
		Set(spawner, "spawningModel", Spawning, "stageModel", Stage, "entityPoolsHolder", spawner.transform);
		EntitiesController = new GameObject("Entities").AddComponent<EntitiesController>();
		PlayerLoop.SetField(EntitiesController, "spawningController", spawner);

		var input = new GameObject("Input");
		var rect = input.AddComponent<RectTransform>();
		// The surface covers the whole screen, centered on it. On a 1080×1920 screen, its position
		// is (540, 960).
		rect.sizeDelta = new Vector2(Screen.width, Screen.height);
		rect.position = new Vector3(Screen.width / 2f, Screen.height / 2f);
		input.AddComponent<Image>();
		Input = input.AddComponent<GameInputCapture>();
	}

	/// <summary>
	/// SkeletonAnimation gets the shared Art before the player is added next to it. The player is
	/// returned for the caller to wire up.
	/// </summary>
	SkeletonAnimationPlayer Skeleton(GameObject owner)
	{
		owner.AddComponent<SkeletonAnimation>().skeletonDataAsset = Art;
		return owner.AddComponent<SkeletonAnimationPlayer>();
	}

	/// <summary>
	/// Builds an inactive entity prefab of type T. The blob is the only friendly entity built this
	/// way.
	/// </summary>
	EntityController Entity<T>(string name, EntityTypeModel type, bool friendly) where T : EntityController
	{
		var go = Prefab(name);
		Set(go.AddComponent<EntityModel>(), "model", type, "isFriendly", friendly);
		go.AddComponent<GlobalSortingOrderYSetter>();
		var player = Skeleton(go);
		var entity = go.AddComponent<T>();
		PlayerLoop.SetField(entity, "animationPlayer", player);
		// Every entity looks for its coin in the slot named coin.
		entity.coinSlotName = "coin";
		return entity;
	}

	/// <summary>
	/// Parenting under the inactive holder keeps the new object inactive in the hierarchy and keeps
	/// it across scene loads.
	/// </summary>
	GameObject Prefab(string name)
	{
		var go = new GameObject(name);
		go.transform.SetParent(prefabs.transform);
		return go;
	}

	/// <summary>The canvas and the object holding UIManager and MVCUIManager; the returned object is still inactive,
	/// so more components can be added before it wakes.</summary>
	public static GameObject BuildUI()
	{
		// The canvas is sized 1080×1920.
		var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
		((RectTransform)canvas.transform).sizeDelta = new Vector2(1080, 1920);
		var ui = new GameObject("UI");
		ui.SetActive(false);
		// Both managers get the same Canvas component.
		PlayerLoop.SetField(ui.AddComponent<MVCUIManager>(), "canvas", canvas.GetComponent<Canvas>());
		ui.AddComponent<UIManager>().canvas = canvas.GetComponent<Canvas>();
		return ui;
	}

	static EntityTypeModel Type(int hp)
	{
		return Asset<EntityTypeModel>("maxHp", hp, "progressOverTime", AnimationCurve.Linear(0f, 0f, 1f, 1f));
	}

	/// <summary>
	/// CreateInstance gives a fresh asset on every call. The pairs are then written into it.
	/// </summary>
	static T Asset<T>(params object[] fields) where T : ScriptableObject
	{
		var asset = ScriptableObject.CreateInstance<T>();
		Set(asset, fields);
		return asset;
	}

	static void Set(object target, params object[] fields)
	{
		// Arguments go in name/value pairs. An odd count throws IndexOutOfRangeException after the
		// earlier pairs are set, and a non-string name throws InvalidCastException.
		for (var i = 0; i < fields.Length; i += 2) PlayerLoop.SetField(target, (string)fields[i], fields[i + 1]);
	}

	static ServiceLocator.Service Service<T>(ScriptableObject reference)
	{
		// The service is stored under T, which can differ from the reference's runtime type.
		return new ServiceLocator.Service { reference = reference, storedType = typeof(T).AssemblyQualifiedName };
	}
}
