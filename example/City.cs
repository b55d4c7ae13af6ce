/*
 * Builds the playable scene entirely in code, in the order BuildCity lays out: event system and
 * menus, then a UI root and a Game object whose manager components are wired to labels, images and
 * sliders made under that UI root, then the world, the shark and its camera, shops, items,
 * civilians and traffic. Objects that get spawned at run time, such as pool elements, the police
 * car and the cop, are built first as prefabs and handed to the components that use them. Waypoint
 * routes are read back with GetChild, so their index depends on the order the waypoints are
 * created in.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Car;
using VolumetricFogAndMist;
using static Example.Build;

namespace Example
{
    // The game scene: the sea (z > 0, surface at y = 0) along the city's land (z < 0, ground at y = 0).
    public static partial class Scenes
    {
        private static void BuildCity()
        {
            // Commands builds its simulated clicks on EventSystem.current, so an EventSystem must
            // exist before any UI is used.
            Go("EventSystem").AddComponent<EventSystem>();
            Managers();
            // The three shop menus are each built with their own detail menu and item controller
            // types; the option menus are then appended to the same manager's MenuPrefabs list.
            Menus.Manager(Menus.PauseMenu(), Menus.ShopMenu<ClothesShopDetailMenu, ClothDetailUIController>("ClothesShopMenu", "ClothItem"),
                Menus.ShopMenu<SprayShopDetailMenu, SprayDetailUIController>("SprayShopMenu", "SprayItem"),
                Menus.ShopMenu<WeaponShopDetailMenu, WeaponDetailUIController>("WeaponShopMenu", "WeaponItem")).MenuPrefabs.AddRange(Menus.Options());

            var ui = Go("UI");
            var game = Go("Game");
            // Game is active, so each AddComponent runs the new component's Awake at once, in the
            // order of these lines and before any field assigned after it; Start runs later, on
            // the first frame, once all fields are set.
            game.AddComponent<TimeScaleManager>();
            game.AddComponent<SteamAchievementsManager>();
            game.AddComponent<SteamOverlayManager>();
            game.AddComponent<ControllerVibrationManager>();
            game.AddComponent<AudioShopMenuManager>();
            game.AddComponent<GameOverNotificationFXController>();
            Pools(game.transform);
            Coins(game, ui.transform);
            game.AddComponent<ClothesManager>();
            game.AddComponent<SprayManager>();
            game.AddComponent<InventoryManager>();
            HealthAndGadgets(game, ui.transform);
            Police(game, ui.transform);
            game.AddComponent<GameController>();
            Tutorials(game, ui.transform);

            // The fade canvas starts inactive, and its image is black with alpha 0, fully
            // transparent, so nothing covers the view until the controller uses it.
            var fade = Inactive(Go("FadeToBlack", ui.transform));
            var fadeController = game.AddComponent<FadeToBlackController>();
            fadeController.FadeToBlackCanvas = fade;
            fadeController.FadeToBlackImage = Image(fade.transform, "FadeToBlackImage");
            fadeController.FadeToBlackImage.color = new Color(0, 0, 0, 0);

            // The shark is built before its camera because SharkCamera reads the shark's head
            // rigidbody.
            World();
            var shark = Shark();
            SharkCamera(shark);
            Shops();
            Items();
            Civilians();
            Traffic();
        }

        private static void Pools(Transform parent)
        {
            // Each pool gets its own element prefab; the counts are the number of elements each
            // pool is given.
            Pool<WaterSplashPoolController>(parent, "WaterSplash", 10);
            Pool<BloodSplatterPoolController>(parent, "BloodSplatter", 10);
            Pool<ExplosionPoolController>(parent, "Explosion", 5);

            var bullet = Prefab("PoliceBullet");
            var bulletController = bullet.AddComponent<PoliceBulletFXElementController>();
            // Bullet particles last 5 seconds, against 1 second for the plain pool elements, and a
            // bullet treats only the Shark layer as its enemy.
            bulletController.ParticleSystem = Particles(bullet, 5);
            bulletController.EnnemyLayerMask = Mask("Shark");
            var bullets = Go("PoliceBullets", parent).AddComponent<PoliceBulletPoolController>();
            bullets.ElementPrefab = bullet;
            bullets.NbElements = 30;
        }

        private static void Pool<T>(Transform parent, string name, int count) where T : FXPoolController
        {
            var element = Prefab(name);
            // Each element is a prefab with a one-shot particle system of 1 second; the pool
            // object is named after it with "Pool" added, e.g. "ExplosionPool".
            element.AddComponent<FXParticleElementController>().ParticleSystem = Particles(element, 1);
            var pool = Go(name + "Pool", parent).AddComponent<T>();
            pool.ElementPrefab = element;
            pool.NbElements = count;
        }

        private static void Coins(GameObject game, Transform ui)
        {
            var notification = Prefab("CoinNotification");
            // The notification prefab carries its own value label as a child; CoinsController gets
            // the prefab plus a parent under the UI to place its instances in.
            notification.AddComponent<CoinsBottomNotificationController>().TextValue = Label(notification.transform, "CoinNotificationValue");

            var coins = game.AddComponent<CoinsController>();
            coins.TopLeftGlobalValue = Label(ui, "Coins", "0");
            coins.BottomNotifParent = Go("CoinNotifications", ui).transform;
            coins.BottomNotifPrefab = notification;
        }

        private static void HealthAndGadgets(GameObject game, Transform ui)
        {
            game.AddComponent<HealthKitManager>().HealthKitCountValueText = Label(ui, "HealthKits", "0");

            var lifeBar = game.AddComponent<LifeBarManager>();
            lifeBar.LifeBarSlider = Slider(ui, "LifeBar");
            // Both game-over texts exist from the start but are inactive; Inactive returns their
            // GameObjects, which is what the fields hold.
            lifeBar.GameOverLabel = Inactive(Label(ui, "GameOver", "GAME OVER").gameObject);
            lifeBar.GameOverInfoText = Inactive(Label(ui, "GameOverInfo", "PRESS ANY KEY TO RESTART").gameObject);

            var help = game.AddComponent<GadgetHelpInfoController>();
            // The help object starts hidden, and its text and both icons are its children, so they
            // show and hide with it.
            help.HelpObject = Inactive(Go("GadgetHelp", ui));
            help.HelpText = Label(help.HelpObject.transform, "GadgetHelpText");
            help.KeyIcon = Image(help.HelpObject.transform, "GadgetKey");
            help.PadIcon = Image(help.HelpObject.transform, "GadgetPad");

            // Only the cursor image's GameObject is handed over; its sprite is loaded from
            // UI/AimCursor.
            game.AddComponent<AimCursorUIController>().CursorUIObject = Image(ui, "AimCursor", Icon("AimCursor")).gameObject;
        }

        private static void Police(GameObject game, Transform ui)
        {
            var police = game.AddComponent<PoliceManager>();
            police.CiviliansMask = Mask("Civilians");
            // The police car and cop prefabs are built here, and the list holds a single cop
            // prefab.
            police.PoliceCarPrefab = PoliceCar();
            police.CopPrefabs = new List<GameObject> { Cop() };
            // Two spawn points, 200 apart on either side at z = -60; y = 0.75 is half the 1.5-high
            // car box, so a car centred there rests on the ground at y = 0.
            police.VehiclePopPositions = new List<Transform> { Go("PolicePopWest", null, -100, 0.75f, -60).transform, Go("PolicePopEast", null, 100, 0.75f, -60).transform };
            police.EmptyStarSprite = Icon("StarEmpty");
            police.FullStarSprite = Icon("StarFull");
            police.StarImages = new List<Image>();
            // Five star images named Star1 to Star5, added in order, so list index 0 is Star1.
            for (int i = 1; i <= 5; i++)
            {
                police.StarImages.Add(Image(ui, "Star" + i));
            }
        }

        private static void Tutorials(GameObject game, Transform ui)
        {
            var tutorials = game.AddComponent<TutorialManager>();
            // The parent is created with a RectTransform because AllTutosParent is typed
            // RectTransform; an object made by Go has a plain Transform and the cast below would
            // throw.
            var parent = new GameObject("Tutorials", typeof(RectTransform));
            parent.transform.SetParent(ui, false);
            tutorials.AllTutosParent = (RectTransform)parent.transform;

            var upDown = Tuto<UpDownTutoController>(parent.transform, "UpDownTuto", "SWIM UP AND DOWN");
            upDown.UpKeyIcon = Image(upDown.transform, "UpKey");
            upDown.UpPadIcon = Image(upDown.transform, "UpPad");
            upDown.DownKeyIcon = Image(upDown.transform, "DownKey");
            upDown.DownPadIcon = Image(upDown.transform, "DownPad");
            tutorials.UpDown = upDown.gameObject;

            var jump = Tuto<JumpTutoController>(parent.transform, "JumpTuto", "JUMP");
            jump.KeyIcon = Image(jump.transform, "JumpKey");
            jump.PadIcon = Image(jump.transform, "JumpPad");
            tutorials.Jump = jump.gameObject;

            var openJaw = Tuto<OpenJawTutoController>(parent.transform, "OpenJawTuto", "OPEN YOUR JAW");
            openJaw.KeyIcon = Image(openJaw.transform, "OpenJawKey");
            openJaw.PadIcon = Image(openJaw.transform, "OpenJawPad");
            tutorials.OpenJaw = openJaw.gameObject;

            var healthKit = Tuto<HealthKitTutoController>(parent.transform, "HealthKitTuto", "USE A HEALTH KIT");
            healthKit.KeyIcon = Image(healthKit.transform, "HealthKitKey");
            healthKit.PadIcon = Image(healthKit.transform, "HealthKitPad");
            tutorials.HealthKit = healthKit.gameObject;

            var weapon = Tuto<WeaponTutoController>(parent.transform, "WeaponTuto", "FIRE AND CHANGE WEAPON");
            weapon.FireKeyIcon = Image(weapon.transform, "FireKey");
            weapon.FirePadIcon = Image(weapon.transform, "FirePad");
            weapon.ChangeKeyIcon = Image(weapon.transform, "ChangeWeaponKey");
            weapon.ChangePadIcon = Image(weapon.transform, "ChangeWeaponPad");
            tutorials.Weapon = weapon.gameObject;

            var equipment = Tuto<DropEquipmentTutoController>(parent.transform, "EquipmentTuto", "DROP YOUR EQUIPMENT");
            equipment.KeyIcon = Image(equipment.transform, "DropKey");
            equipment.PadIcon = Image(equipment.transform, "DropPad");
            tutorials.Equipment = equipment.gameObject;
        }

        private static T Tuto<T>(Transform parent, string name, string text) where T : TutoController
        {
            // The object is made inactive before the tutorial component is added, so Unity defers
            // that component's Awake until activation and the icon fields the caller sets are
            // already in place.
            var tuto = Inactive(Go(name, parent));
            Label(tuto.transform, name + "Text", text);
            return tuto.AddComponent<T>();
        }

        private static void World()
        {
            // The water is a trigger on layer 4 tagged "Water"; its 400 x 20 x 200 box centred 10
            // below y = 0 spans x -200..200, y -20..0 and z 0..200.
            var water = Go("Water", null, 0, 0, 100, 4, "Water");
            water.AddComponent<LowPolyWater>();
            Box(water, 400, 20, 200, true, -10);

            // The sea floor, centred at y = -21 and 2 high, spans y -22..-20 right under the water
            // volume; the land, centred at y = -11 and 22 high, spans y -22..0 over z -200..0.
            Box(Go("SeaFloor", null, 0, -21, 100, GroundLayer), 400, 2, 200);
            Box(Go("Land", null, 0, -11, -100, GroundLayer), 400, 22, 200);

            // The boat sits at y = 0.3 near the water surface with a mass of 100, and its
            // WaterDetector points at the boat itself, while the shark and characters point theirs
            // at a root above the collider part.
            var boat = Go("Boat", null, 0, 0.3f, 60, VehiclesLayer);
            Box(boat, 2, 1, 4);
            Body(boat, 100);
            boat.AddComponent<BoatFloaterController>();
            boat.AddComponent<WaterDetector>().ParentObject = boat;

            // Centred at y = 10 and 20 high, the building stands on the ground from y 0 to 20.
            var building = Go("Building", null, 30, 10, -30, BuildingsLayer);
            Box(building, 10, 20, 10);
            Mesh(building, Material("Concrete", Color.grey));
            for (int i = 0; i < 4; i++)
            {
                // The four chunks tile the building in quadrants: i = 0 at (-2.5, -5), 1 at (2.5,
                // -5), 2 at (-2.5, 5), 3 at (2.5, 5), each 5 x 10 x 10.
                var chunk = Go("Chunk" + i, building.transform, i % 2 == 0 ? -2.5f : 2.5f, i < 2 ? -5 : 5, 0, BuildingsLayer);
                Box(chunk, 5, 10, 10);
                // The chunks are kinematic, so physics does not move them by itself.
                Body(chunk, 500, true);
            }
            building.AddComponent<FracturedObject>();
            var fracturing = building.AddComponent<ExplodableFracturingObject>();
            fracturing.MinExplosionCollisionForce = 15;
            fracturing.ExplosionForce = 5;
            fracturing.CoinsEarned = 100;

            var skyscraper = Go("Skyscraper", null, -40, 25, -60, BuildingsLayer);
            Box(skyscraper, 10, 50, 10);
            // The rooftop at local y 26 is world y 51; its 2-high trigger spans 50..52, just above
            // the 50-high skyscraper whose top is at y 50.
            var rooftop = Go("Rooftop", skyscraper.transform, 0, 26, 0);
            Box(rooftop, 10, 2, 10, true);
            rooftop.AddComponent<SkyscraperAchievementZoneController>();

            // The barrel floats inside the water volume: gravity is off but it is not kinematic,
            // so hits can still push it.
            var barrel = Go("Barrel", null, 0, -3, 32);
            Box(barrel, 1, 1, 1);
            Body(barrel, 1, false, false);
            barrel.AddComponent<SimpleBitableObjectController>();
        }

        private static SharkController Shark()
        {
            // The shark starts at (0, -3, 20), 3 below the surface and 20 out from the shore.
            var root = Go("Shark", null, 0, -3, 20, SharkLayer);
            root.AddComponent<Animator>();
            var shark = root.AddComponent<SharkController>();

            // The head is the shark's only physical part: it is tagged "SharkTransform" and holds
            // the single rigidbody, box and constant force.
            var head = Go("Head", root.transform, 0, 0, 0, SharkLayer, "SharkTransform");
            var body = Body(head, 3);
            Box(head, 1.5f, 1.5f, 3);
            shark.MovementConstantForce = head.AddComponent<ConstantForce>();
            head.AddComponent<AudioSharkCollisionPart>();
            head.AddComponent<WaterDetector>().ParentObject = root;
            // That one rigidbody fills both the head and body roles and is the only entry in
            // AllRigidbodies.
            shark.HeadRigidbody = body;
            shark.BodyRigidbody = body;
            shark.AllRigidbodies = new List<Rigidbody> { body };
            shark.GroundLayerMask = Mask("Ground", "Buildings");
            // The head box runs from -1.5 to 1.5 along z, so the bite point at z = 2 sits 0.5
            // beyond its nose.
            shark.BitingDetectPosition = Go("BitePoint", head.transform, 0, 0, 2).transform;
            shark.BitingLayerMask = Mask("Default", "Civilians", "Vehicles");

            // The four thruster effects start hidden under the head.
            shark.RightThrusterFull = Inactive(Go("RightThrusterFull", head.transform));
            shark.LeftThrusterFull = Inactive(Go("LeftThrusterFull", head.transform));
            shark.RightBottomThrusterSteady = Inactive(Go("RightBottomThrusterSteady", head.transform));
            shark.LeftBottomThrusterSteady = Inactive(Go("LeftBottomThrusterSteady", head.transform));
            // Attach points sit around the head: parachute 1 above, jet pack 1 above and 1 behind,
            // harpoon 0.8 to the right, time machine 0.8 to the left.
            shark.ParachuteAttachPoint = Go("ParachuteAttachPoint", head.transform, 0, 1, 0).transform;
            shark.JetPackAttachPoint = Go("JetPackAttachPoint", head.transform, 0, 1, -1).transform;
            shark.HarpoonAttachPoint = Go("HarpoonAttachPoint", head.transform, 0.8f, 0, 0).transform;
            shark.TimeMachineAttachPoint = Go("TimeMachineAttachPoint", head.transform, -0.8f, 0, 0).transform;
            shark.SprayMaterialTop = Material("SprayTop", Color.grey);
            shark.SprayMaterialBottom = Material("SprayBottom", Color.white);

            // Weapons and clothes are children of the head so they follow it; spray colours hang
            // under the root.
            Weapons(head.transform);
            // Only the Bandana and the Grey spray start equipped, and both cost 0; the rest start
            // in the None state and are hidden.
            Cloth(head.transform, "Bandana", 0, ClothState.Equipped);
            Cloth(head.transform, "Sunglasses", 50, ClothState.None);
            Cloth(head.transform, "Cap", 100, ClothState.None);
            SprayColor(root.transform, "Grey", 0, ClothState.Equipped, Color.grey, Color.white);
            SprayColor(root.transform, "Red", 150, ClothState.None, Color.red, Color.white);
            SprayColor(root.transform, "Gold", 500, ClothState.None, Color.yellow, Color.black);
            return shark;
        }

        private static void Weapons(Transform head)
        {
            // One mask is shared by the machine gun and the grenade launcher; unlike the bite mask
            // it also includes Buildings.
            int enemies = Mask("Default", "Civilians", "Vehicles", "Buildings");

            var machineGun = Weapon<MachineGunController>(head, "Machine Gun", 0, WeaponState.Owned);
            machineGun.CannonTransform = Go("Cannon", machineGun.transform, 0, 0, 2).transform;
            machineGun.EnemiesLayerMask = enemies;
            machineGun.MuzzleFlashObject = Inactive(Go("MuzzleFlash", machineGun.transform));
            machineGun.BulletTracerObject = Inactive(Go("BulletTracer", machineGun.transform));

            // The grenade prefab has the default mass of 1 with gravity on and a sphere collider
            // of radius 0.2.
            var grenade = Prefab("Grenade");
            Body(grenade);
            grenade.AddComponent<SphereCollider>().radius = 0.2f;
            grenade.AddComponent<GrenadeController>();
            var launcher = Weapon<GrenadeLauncherController>(head, "Grenade Launcher", 1000, WeaponState.None);
            launcher.CannonTransform = Go("Cannon", launcher.transform, 0, 0, 2).transform;
            // Grenades start 0.5 above and 0.5 ahead of the launcher's cannon at z = 2.
            launcher.GrenadeStartPosition = Go("GrenadeStart", launcher.transform, 0, 0.5f, 2.5f).transform;
            launcher.GrenadePrefab = grenade;
            launcher.EnemiesLayerMask = enemies;

            var sword = Weapon<BigSwordController>(head, "Big Sword", 300, WeaponState.None);
            // The sword gets a non-kinematic body of mass 5 with gravity off, and a long thin box
            // 3 units along z.
            Body(sword.gameObject, 5, false, false);
            Box(sword.gameObject, 0.3f, 0.3f, 3);

            var flail = Weapon<FlailController>(head, "Flail", 200, WeaponState.None);
            // The flail ball hangs 2 units to the side of the flail, with its own gravity-free
            // body of mass 2.
            var ball = Go("FlailBall", flail.transform, 2, 0, 0);
            flail.BallRigidbody = Body(ball, 2, false, false);
            ball.AddComponent<SphereCollider>().radius = 0.5f;
            ball.AddComponent<FlailBallController>();
        }

        private static T Weapon<T>(Transform head, string name, int price, WeaponState state) where T : WeaponController
        {
            // The object name drops the spaces ("Big Sword" becomes "BigSword") while Name keeps
            // them. The weapon sits 1 unit ahead of the head centre, and it is made inactive
            // before AddComponent so the fields below are set before its Awake runs.
            var weapon = Inactive(Go(name.Replace(" ", string.Empty), head, 0, 0, 1, SharkLayer)).AddComponent<T>();
            weapon.Name = name;
            weapon.Price = price;
            weapon.ShopID = 1;
            weapon.State = state;
            return weapon;
        }

        private static void Cloth(Transform head, string name, int price, ClothState state)
        {
            var cloth = Go(name, head, 0, 0.8f, 0.5f).AddComponent<ClothController>();
            cloth.Name = name;
            cloth.Price = price;
            cloth.ShopID = 1;
            cloth.State = state;
            // Only an equipped cloth starts active, so unbought items are hidden until their state
            // changes.
            cloth.gameObject.SetActive(state == ClothState.Equipped);
        }

        private static void SprayColor(Transform shark, string name, int price, ClothState state, Color top, Color bottom)
        {
            var color = Go(name, shark).AddComponent<SprayColorController>();
            color.Name = name;
            color.Price = price;
            color.ShopID = 1;
            color.State = state;
            color.TopColor = top;
            color.BottomColor = bottom;
            color.gameObject.SetActive(state == ClothState.Equipped);
        }

        private static void SharkCamera(SharkController shark)
        {
            // The camera starts 8 behind and 2 above the shark's start; the "MainCamera" tag is
            // what Camera.main looks up.
            var camera = Go("Main Camera", null, 0, -1, 12, tag: "MainCamera");
            camera.AddComponent<Camera>();
            camera.AddComponent<VolumetricFog>();
            var controller = camera.AddComponent<CameraController>();
            controller.TargetTransform = shark.HeadRigidbody.transform;
            controller.CameraCollisionLayer = Mask("Ground", "Buildings");
            // The fly camera is present but disabled.
            camera.AddComponent<ExtendedFlyCam>().enabled = false;
            camera.AddComponent<CameraToolsController>();
        }

        private static void Shops()
        {
            // The clothes and spray shop triggers are 4-unit cubes at x = 25 and x = -25, level
            // with the shark's start at y = -3, z = 20.
            var clothes = Shop<ClothesShopTriggerController>("ClothesShop", 25);
            clothes.ShopCameraTransform = Go("ClothesShopCamera", clothes.transform, 0, 2, 6).transform;
            clothes.ShopID = 1;
            clothes.ShopName = "CLOTHES SHOP";

            var spray = Shop<SprayShopTriggerController>("SprayShop", -25);
            spray.ShopCameraTransform = Go("SprayShopCamera", spray.transform, 0, 2, 6).transform;
            spray.ShopID = 1;
            spray.ShopName = "SPRAY SHOP";

            // The weapon shop lies deeper, at y = -12, and its camera looks from the opposite side
            // (z = -6) compared with the other two shops.
            var weapons = Go("WeaponShop", null, 0, -12, 20);
            Box(weapons, 4, 4, 4, true);
            var weaponShop = weapons.AddComponent<WeaponShopTriggerController>();
            weaponShop.ShopCameraTransform = Go("WeaponShopCamera", weapons.transform, 0, 2, -6).transform;
            weaponShop.ShopID = 1;
            weaponShop.ShopName = "WEAPON SHOP";
            var previews = Go("WeaponPreviews", null, 0, -11, 14);
            // These four strings are the same ones passed as weapon names in Weapons; each preview
            // holds an inactive model child named without spaces.
            foreach (string weapon in new[] { "Machine Gun", "Grenade Launcher", "Big Sword", "Flail" })
            {
                var preview = Go("Preview" + weapon.Replace(" ", string.Empty), previews.transform).AddComponent<WeaponPreviewController>();
                preview.ShopID = 1;
                preview.WeaponName = weapon;
                preview.ChildWeapon = Inactive(Go(weapon.Replace(" ", string.Empty) + "Model", preview.transform));
            }
        }

        private static T Shop<T>(string name, float x) where T : Component
        {
            var zone = Go(name, null, x, -3, 20);
            Box(zone, 4, 4, 4, true);
            return zone.AddComponent<T>();
        }

        private static void Items()
        {
            // The health kit is a red trigger cube rather than a solid item.
            var kit = Go("HealthKit", null, -10, -3, 30);
            Box(kit, 1, 1, 1, true);
            Mesh(kit, Material("HealthKit", Color.red));
            kit.AddComponent<HealthKitController>();

            // The web prefab is kinematic, and the rope attach point is a separate empty prefab
            // handed to WebController.
            var web = Prefab("Web");
            Body(web, 1, true);
            web.AddComponent<LineRenderer>();
            web.AddComponent<SpringJoint>();
            web.AddComponent<RopeController>();
            web.AddComponent<WebController>().RopeAttachPointPrefab = Prefab("RopeAttachPoint");
            var harpoon = Item<HarpoonController>("Harpoon", 10, -3, 30);
            harpoon.gameObject.AddComponent<FixedJoint>();
            harpoon.WebPrefab = web;
            harpoon.HarpoonArrow = Go("HarpoonArrow", harpoon.transform);
            harpoon.CableStartPosition = Go("CableStart", harpoon.transform, 0, 0, 1).transform;

            var timeMachine = Item<BulletTimeController>("TimeMachine", 10, -3, 10);
            timeMachine.RedMaterial = Material("Red", Color.red);
            timeMachine.GreenMaterial = Material("Green", Color.green);
            // The time machine's button renderer starts with the red material; the green one is
            // kept on the controller.
            timeMachine.ButtonRenderer = Mesh(Go("Button", timeMachine.transform), timeMachine.RedMaterial);

            var parachute = Item<ParachuteController>("Parachute", -10, -3, 10);
            // The canopy is a child with its own kinematic body and a FixedJoint.
            parachute.ParachuteElementsToDeploy = Go("Canopy", parachute.transform);
            Body(parachute.ParachuteElementsToDeploy, 1, true);
            parachute.ParachuteElementsToDeploy.AddComponent<FixedJoint>();

            // The jet pack lies farthest out, at z = 60.
            Item<JetPackController>("JetPack", 0, -3, 60);
        }

        private static T Item<T>(string name, float x, float y, float z) where T : UsableItemController
        {
            // Every usable item is a 1-unit kinematic cube with gravity off and a white material
            // named after the item, so it stays where it is placed.
            var item = Go(name, null, x, y, z);
            Box(item, 1, 1, 1);
            Body(item, 1, true, false);
            Mesh(item, Material(name, Color.white));
            var controller = item.AddComponent<T>();
            controller.TerrainLayerMask = Mask("Ground", "Buildings");
            return controller;
        }

        private static void Civilians()
        {
            var path = Go("CivilianPath");
            Go("Waypoint1", path.transform, -20, 0, -10);
            Go("Waypoint2", path.transform, 20, 0, -10);

            var man = Character<AICharacterController>(Go("Civilian_men", null, -10, 0, -10));
            man.PathParent = path.transform;
            // GetChild follows creation order, so index 1 is Waypoint2 at x = 20: the man starting
            // at x = -10 heads for it, while the woman at x = 10 heads for Waypoint1 at x = -20.
            man.StartWaypoint = path.transform.GetChild(1);
            var woman = Character<AICharacterController>(Go("Civilian_women", null, 10, 0, -10));
            woman.PathParent = path.transform;
            woman.StartWaypoint = path.transform.GetChild(0);
        }

        private static T Character<T>(GameObject root) where T : AICharacterController
        {
            root.AddComponent<Animator>();
            var agent = root.AddComponent<NavMeshAgent>();
            agent.height = 2;
            // Only the hips child is on the civilians layer and carries the collider, so Civilians
            // layer-mask queries hit the hips, not the root.
            var hips = Go("Hips", root.transform, 0, 1, 0, CiviliansLayer);
            Body(hips, 10, true);
            // The 1.8-high box centred at local y 1 spans 0.1 to 1.9 above the root.
            Box(hips, 0.5f, 1.8f, 0.5f);
            hips.AddComponent<AICharacterRagdollPartController>();
            hips.AddComponent<WaterDetector>().ParentObject = root;
            var character = root.AddComponent<T>();
            character.HipsTransform = hips.transform;
            return character;
        }

        private static GameObject Cop()
        {
            var cop = Character<AIPoliceCharacterController>(Prefab("Cop_men"));
            // Bullets start 1.5 up and 0.5 ahead of the cop, and the muzzle flash is an inactive
            // child of that point.
            cop.BulletStartTransform = Go("BulletStart", cop.transform, 0, 1.5f, 0.5f).transform;
            cop.MuzzleFlashObject = Inactive(Go("MuzzleFlash", cop.BulletStartTransform));
            return cop.gameObject;
        }

        private static GameObject PoliceCar()
        {
            // A police car is a plain car from Car with a NavMeshAgent and the police controller
            // added.
            var car = Car(Prefab("PoliceCar"));
            car.AddComponent<NavMeshAgent>();
            var police = car.AddComponent<PoliceVehicleController>();
            police.TargetTransform = Go("Target", car.transform).transform;
            police.CopPopPositions = new List<Transform>();
            for (int i = 0; i < 4; i++)
            {
                // Four cop spawn points around the car: i = 0 at (-2, 1), 1 at (2, 1), 2 at (-2,
                // -1), 3 at (2, -1) in x and z.
                police.CopPopPositions.Add(Go("CopPop" + i, car.transform, i % 2 == 0 ? -2 : 2, 0, i < 2 ? 1 : -1).transform);
            }
            police.BlueGiroMaterialNormal = Material("BlueGiro", Color.blue);
            police.BlueGiroMaterialLight = Material("BlueGiroLight", Color.cyan);
            police.RedGiroMaterialNormal = Material("RedGiro", Color.red);
            police.RedGiroMaterialLight = Material("RedGiroLight", Color.magenta);
            // Both light renderers start with their normal materials; the light variants are kept
            // on the controller.
            police.BlueGiroRenderer = Mesh(Go("BlueGiro", car.transform, -0.5f, 1, 0), police.BlueGiroMaterialNormal);
            police.RedGiroRenderer = Mesh(Go("RedGiro", car.transform, 0.5f, 1, 0), police.RedGiroMaterialNormal);
            return car;
        }

        private static GameObject Car(GameObject car)
        {
            // Car sets up the object it is given, and is used both for the police car prefab and
            // for the traffic car in the scene.
            car.layer = VehiclesLayer;
            Box(car, 2, 1.5f, 4);
            Body(car, 1500);
            car.AddComponent<CarController>();
            car.AddComponent<CarAIControl>();
            car.AddComponent<CarAudio>();
            var explodable = car.AddComponent<ExplodableCar>();
            explodable.Renderers = new List<MeshRenderer> { Mesh(car, Material("CarPaint", Color.blue)) };
            explodable.BurntMaterial = Material("Burnt", Color.black);
            // Biting a car earns 20 coins.
            car.AddComponent<SimpleBitableObjectController>().CoinsEarned = 20;
            return car;
        }

        private static void Traffic()
        {
            var waypoints = Go("TrafficWaypoints");
            // The four waypoints form a 100 x 40 rectangle at car height, in order around its
            // corners.
            Go("TrafficWaypoint1", waypoints.transform, -50, 0.75f, -40);
            Go("TrafficWaypoint2", waypoints.transform, 50, 0.75f, -40);
            Go("TrafficWaypoint3", waypoints.transform, 50, 0.75f, -80);
            Go("TrafficWaypoint4", waypoints.transform, -50, 0.75f, -80);

            // The car starts at x = -40 on the first side, and GetChild(1) at (50, -40) is the
            // corner ahead of it.
            var car = Car(Go("TrafficCar", null, -40, 0.75f, -40));
            var follow = car.AddComponent<CarWaypointFollowController>();
            follow.WaypointsParent = waypoints.transform;
            follow.StartWaypoint = waypoints.transform.GetChild(1);

            // The last car is built by hand instead of through Car: it has the same box and mass,
            // but a user-input component in place of the AI, audio, explosion and bite components.
            var batmobile = Go("Batmobile", null, 60, 0.75f, -60, VehiclesLayer);
            Box(batmobile, 2, 1.5f, 4);
            Body(batmobile, 1500);
            batmobile.AddComponent<CarController>();
            batmobile.AddComponent<BatMobileUserInputController>();
        }
    }
}
