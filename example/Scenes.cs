// The host's part (Unity's scenes, frames and input) built in code: the scenes, their objects and inspector values.
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Registers the four scenes and builds each one's objects and inspector values. Prefabs come
    /// from Prefabs, placeholder art comes from Art, and every builder makes fresh objects each
    /// time it runs.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// These names are the keys given to Engine.AddScene. Program starts Menu when no argument
        /// is given, and Host lists all four when a start fails.
        /// </summary>
        public const string Menu = "MENU";
        public const string LevelOne = "LEVEL_ONE";
        public const string Test = "TEST_SCENE";
        public const string LevelEditor = "LEVEL_EDITOR";

        /// <summary>
        /// The builders are passed as delegates and are not run here. Register only empties the
        /// scene list, adds the four entries, sets the data path and sets the layer rules, and
        /// Host.Start calls it on every start.
        /// </summary>
        public static void Register()
        {
            Engine.ClearScenes();
            Engine.AddScene(Menu, BuildMenu);
            Engine.AddScene(LevelOne, BuildLevelOne);
            Engine.AddScene(Test, BuildTest);
            Engine.AddScene(LevelEditor, BuildLevelEditor);
            Engine.DataPath = Art.FindDataPath();
            // Layer 12 ignores layers 8, 9 and itself; layer 11 ignores layers 8, 9, itself and
            // 12. Character holders sit on layer 8.
            Physics.IgnoreLayerCollision(12, 8);
            Physics.IgnoreLayerCollision(12, 9);
            Physics.IgnoreLayerCollision(12, 12);
            Physics.IgnoreLayerCollision(11, 8);
            Physics.IgnoreLayerCollision(11, 9);
            Physics.IgnoreLayerCollision(11, 11);
            Physics.IgnoreLayerCollision(11, 12);
        }

        /// <summary>
        /// The menu keeps character selection on (skipSelection is false), so no player is enabled
        /// yet. The camera sits at (0, 15, -12), aimed at the origin.
        /// </summary>
        public static void BuildMenu()
        {
            MenuObjects(false);
            AddCamera(new Vector3(0f, 15f, -12f));
        }

        /// <summary>
        /// Only the level objects are built, with Generate enabled. No camera, audio manager,
        /// globals or character assets are added here.
        /// </summary>
        public static void BuildLevelOne()
        {
            LevelObjects(true);
        }

        /// <summary>
        /// Menu objects are built with selection skipped, which enables players one and two. The
        /// level objects follow with Generate disabled, plus the same camera as the menu.
        /// </summary>
        public static void BuildTest()
        {
            MenuObjects(true);
            LevelObjects(false);
            AddCamera(new Vector3(0f, 15f, -12f));
        }

        /// <summary>
        /// Builds the audio manager, character assets, globals and pause menu. skipSelection sets
        /// both the assets' skip flag and the first two players' enable flags.
        /// </summary>
        static void MenuObjects(bool skipSelection)
        {
            AddAudioManager(new GameObject("AudioManager"));

            CharacterAssets assets = new GameObject("CharacterAssets").AddComponent<CharacterAssets>();
            // The intro movie and its audio clip both last 2 seconds.
            assets.JARRRIntro = new MovieTexture("JARRRIntro", 1920, 1080, 2f, Art.Clip("JARRRIntro audio", 2f));
            assets.selectionPrefab = Prefabs.SelectionCursor();
            // Indexes 0 to 3 follow Prefabs.Characters, giving each character a model prefab and a
            // holder prefab built by the same index.
            for (int i = 0; i < 4; i++)
            {
                assets.characterPrefabs[i] = Prefabs.CharacterModel(i);
                assets.characterHolderPrefabs[i] = Prefabs.CharacterHolder(i);
            }
            assets.skipCharacterSelection = skipSelection;
            assets.skipModeSelection = false;
            assets.twoVersusTwoWithoutCharacterSelect = false;
            assets.timeToReturnToSplash = 60f;
            // The texture sets from here down hold 4 entries for the per-character sets, 6 for the
            // level sets, and 2 for the button and loading sets; each texture is a fresh blank of
            // the size given.
            assets.characterGUITextures = Art.Texs("characterGUITextures", 4, 256, 160);
            assets.characterGUITexturesNotActive = Art.Texs("characterGUITexturesNotActive", 4, 256, 160);
            assets.characterGUISilhouettes = Art.Texs("characterGUISilhouettes", 4, 256, 160);
            assets.characterCursorGUITextures = Art.Texs("characterCursorGUITextures", 4, 128, 128);
            assets.characterCursorReadyGUITextures = Art.Texs("characterCursorReadyGUITextures", 4, 128, 128);
            assets.characterPortraits = Art.Texs("characterPortraits", 4, 256, 256);
            assets.characterPortraitsRed = Art.Texs("characterPortraitsRed", 4, 256, 256);
            assets.characterPortraitsBlue = Art.Texs("characterPortraitsBlue", 4, 256, 256);
            assets.characterPortraitsChosen = Art.Texs("characterPortraitsChosen", 4, 256, 256);
            assets.playersNamesActive = Art.Texs("playersNamesActive", 4, 256, 64);
            assets.playersNamesNotActive = Art.Texs("playersNamesNotActive", 4, 256, 64);
            assets.freeForAllTextures = Art.Texs("freeForAllTextures", 4, 256, 256);
            assets.freeForAllButton = Art.Texs("freeForAllButton", 2, 512, 160);
            assets.versusButton = Art.Texs("versusButton", 2, 512, 160);
            assets.levelTextures = Art.Texs("levelTextures", 6, 400, 300);
            assets.levelTexturesNot = Art.Texs("levelTexturesNot", 6, 400, 300);
            assets.levelTexturesBig = Art.Texs("levelTexturesBig", 6, 800, 600);
            assets.levelTexturesVersus = Art.Texs("levelTexturesVersus", 6, 400, 300);
            assets.levelTexturesVersusNot = Art.Texs("levelTexturesVersusNot", 6, 400, 300);
            assets.levelTexturesVersusBig = Art.Texs("levelTexturesVersusBig", 6, 800, 600);
            assets.loadingScreen = Art.Texs("loadingScreen", 2, 1920, 1080);
            assets.characterOverlay = Art.Texs("characterOverlay", 4, 256, 256);
            assets.characterBorders = Art.Texs("characterBorders", 6, 256, 256);
            assets.levelBack = Art.Tex("levelBack", 1920, 1080);
            assets.backgroundTexture = Art.Tex("backgroundTexture", 1920, 1080);
            assets.logoTexture = Art.Tex("logoTexture", 1024, 256);
            assets.backTexture = Art.Tex("backTexture", 256, 96);
            assets.confirmButtonTexture = Art.Tex("confirmButtonTexture", 256, 96);
            assets.nextButtonTexture = Art.Tex("nextButtonTexture", 256, 96);
            assets.notActive = Art.Tex("notActive", 256, 256);
            assets.textOverlay = Art.Tex("textOverlay", 512, 128);
            assets.versusTexture = Art.Tex("versusTexture", 256, 256);
            assets.mainScreen = Art.Tex("mainScreen", 1920, 1080);
            assets.chooseACharacter = Art.Tex("chooseACharacter", 512, 128);
            assets.minimumTexture = Art.Tex("minimumTexture", 512, 64);
            assets.minimumVersusTexture = Art.Tex("minimumVersusTexture", 512, 64);
            assets.readyTexture = Art.Tex("readyTexture", 256, 96);
            assets.confirmTexture = Art.Tex("confirmTexture", 256, 96);
            assets.joinTexture = Art.Tex("joinTexture", 256, 96);
            assets.focusSmallTexture = Art.Tex("focusSmallTexture", 420, 320);
            assets.focusTexture = Art.Tex("focusTexture", 840, 640);
            assets.focusSmallTextureInactive = Art.Tex("focusSmallTextureInactive", 420, 320);
            assets.focusTextureInactive = Art.Tex("focusTextureInactive", 840, 640);
            assets.numberOfLivesText = Art.Tex("numberOfLivesText", 512, 96);
            assets.numberOfTeamLivesText = Art.Tex("numberOfTeamLivesText", 512, 96);
            assets.numberOfBombPilesText = Art.Tex("numberOfBombPilesText", 512, 96);

            // The Globals values are set first, then the player flags. Players one and two follow
            // skipSelection, while players three and four are always false.
            Globals globals = new GameObject("Globals").AddComponent<Globals>();
            GlobalsValues(globals);
            globals.EnablePlayerOne = skipSelection;
            globals.EnablePlayerTwo = skipSelection;
            globals.EnablePlayerThree = false;
            globals.EnablePlayerFour = false;

            GameObject pause = new GameObject("PauseMenu");
            PauseMenu menu = pause.AddComponent<PauseMenu>();
            // The pause menu reads the same button map as the selection cursor prefab.
            Prefabs.SelectionMap(pause.AddComponent<SelectionInput>());
            menu.overlay = Art.Tex("overlay", 1920, 1080);
            menu.pauseText = Art.Tex("pauseText", 512, 128);
            menu.controlsSheet = Art.Tex("controlsSheet", 1920, 1080);
            menu.hexagonPlayer = Art.Texs("hexagonPlayer", 4, 256, 256);
            menu.returnToGame = Art.Texs("returnToGame", 2, 512, 128);
            menu.controls = Art.Texs("controls", 2, 512, 128);
            menu.backToMenu = Art.Texs("backToMenu", 2, 512, 128);

            new GameObject("AudioListener");
        }

        /// <summary>
        /// Sets every Globals inspector value. The puzzle piece, bomb pile and kill message prefabs
        /// are built fresh on each call.
        /// </summary>
        static void GlobalsValues(Globals g)
        {
            g.playerWalkUpLedge = true;
            g.cameraShakeMaxTime = 0.3f;
            g.portraitShakeMaxTime = 0.3f;
            g.portraitShakeRange = 5f;
            g.gameOverlay = Art.Tex("gameOverlay", 1920, 1080);
            // Sets five bomb pile textures and ten life textures here; the counter and time
            // indicator sets below hold five each.
            g.bombPileTexture = Art.Texs("bombPileTexture", 5, 128, 128);
            g.liveTextures = Art.Texs("liveTextures", 10, 96, 96);
            g.bombPileActive = Art.Tex("bombPileActive", 96, 96);
            g.bombPileInactive = Art.Tex("bombPileInactive", 96, 96);
            g.liveActive = Art.Tex("liveActive", 96, 96);
            g.liveInactive = Art.Tex("liveInactive", 96, 96);
            g.shootGibs = true;
            g.doNotShowHud = false;
            g.enableOldGuiEndScreen = false;
            g.maximumLives = 3;
            g.maximumVersusLives = 6;
            g.maximumBombs = 4;
            g.endGuiFFABackground = Art.Tex("endGuiFFABackground", 1920, 1080);
            g.endPosition3 = Art.Tex("endPosition3", 256, 128);
            g.endPosition4 = Art.Tex("endPosition4", 256, 128);
            g.endGui2V2Background = Art.Tex("endGui2V2Background", 1920, 1080);
            g.playerStatsTags = Art.Texs("playerStatsTags", 4, 256, 128);
            g.playerEndPosition = Art.Texs("playerEndPosition", 4, 256, 128);
            g.counterTextures = Art.Texs("counterTextures", 5, 256, 256);
            g.timeIndicator = Art.Texs("timeIndicator", 5, 64, 64);
            g.playerNumbers = Art.Texs("playerNumbers", 4, 64, 64);
            g.rematchButton = Art.Tex("rematchButton", 256, 96);
            g.showBombAbovePlayer = true;

            g.debugModePowerUp = false;
            g.enablePowerUp = true;
            g.numberOfPuzzlePieces = 3;
            g.puzzlePiece = Prefabs.PuzzlePiece();
            g.puzzlePieceTexture = Art.Tex("puzzlePieceTexture", 64, 64);
            g.degreesOfGrabbing = 45;
            g.maxTimePoweredUp = 10f;

            g.throwOnRelease = false;
            g.throwBombFromHand = false;
            g.timeBetweenBombs = 1f;
            g.bombPickupTime = 0.5f;
            g.bombAliveDuration = 3f;
            g.throwBombDistance = 3f;
            g.throwBombHeight = 1f;
            g.timeBeforeBombAimAppears = 0.3f;
            g.dropBombAtFeet = true;
            g.dropBombTimer = 0.5f;
            g.dropBombDistance = 0.5f;
            g.dropBombHeight = 1f;
            g.bombExplosionRadius = 3f;
            g.bombForceMultiplier = 1f;
            g.bombForceMultiplierSuddenDeath = 1.5f;
            g.bombForceMultiplierWhenHitPile = 2f;
            g.explodeWhenBombHitsPlayer = true;

            g.pickUpBombWithY = false;
            // BombPile(3) matches bombsPerStack of 3, so the pile prefab shows its bombs at x
            // -0.25, 0 and 0.25.
            g.bombPilePrefab = Prefabs.BombPile(3);
            g.throwBombsOnTime = true;
            g.minBombsToSpawn = 4;
            g.bombsPerStack = 3;
            g.deleteBombFromStackOverTime = false;
            g.timePerDeleteBomb = 10f;
            g.stunYourselfWithOwnBomb = false;

            g.minimumSlowDuration = 1f;
            g.slowFactor = 0.5f;
            g.timePerSlowStack = 0.5f;
            g.slowDurationSuddenDeath = 2f;

            g.launchPlayerWhenSpawning = true;
            g.launchEnemyOnHit = true;
            g.launchForceOfEnemyWhoIsHit = 1f;
            g.launchEnemyWhenDistanceLessThan = 1.5f;
            g.numberOfStunStacksEnemyGetsOnHit = 1;
            g.spawnSpeed = 1f;
            g.playerDiedMessageTime = 3f;
            g.killMessage = Prefabs.KillMessage();
            g.respawnTime = 5f;

            g.spawnCursorAtPortraits = false;
            g.cursorTexture = Art.Tex("cursorTexture", 128, 128);
            g.cursorCutout = Art.Tex("cursorCutout", 128, 128);
            g.cursorRing = Art.Tex("cursorRing", 128, 128);
            g.XButton = Art.Tex("XButton", 64, 64);
            g.cursorSpeed = 1f;

            g.numberOfTilesLeftForSuddenDeath = 60;
            g.timeInSecondsToActivateSuddenDeath = 10;
        }

        /// <summary>
        /// Every clip becomes a child object with its own AudioSource, named after its field. The
        /// arrays hold four variants each, except the two menu sound sets, which hold three.
        /// </summary>
        static void AddAudioManager(GameObject go)
        {
            AudioManager a = go.AddComponent<AudioManager>();
            a.showDebugInConsole = false;
            a.enableAudio = true;
            a.inGameMusic = Sound(go, "inGameMusic", 3f);
            a.inGameVersusMusic = Sound(go, "inGameVersusMusic", 3f);
            a.endGameMusic = Sound(go, "endGameMusic", 3f);
            a.endGameVersusMusic = Sound(go, "endGameVersusMusic", 3f);
            a.menuMusic = Sound(go, "menuMusic", 3f);
            a.startOfLevel = Sound(go, "startOfLevel", 2f);
            a.inRadiusTweet = Sound(go, "inRadiusTweet", 0.5f);
            a.throwBomb = Sound(go, "throwBomb", 0.5f);
            a.dropBomb = Sound(go, "dropBomb", 0.5f);
            a.feetOnDirt = Sound(go, "feetOnDirt", 0.5f);
            a.shermanJump = Sound(go, "shermanJump", 0.5f);
            a.shermanFallOffCliff = Sound(go, "shermanFallOffCliff", 1f);
            a.shermanPickUpBomb = Sound(go, "shermanPickUpBomb", 0.5f);
            a.bombPileExplosion = Sound(go, "bombPileExplosion", 1f);
            a.bombUnderWaterExplosion = Sounds(go, "bombUnderWaterExplosion", 4, 1f);
            a.playerDrowns = Sounds(go, "playerDrowns", 4, 1f);
            a.doubleJump = Sounds(go, "doubleJump", 4, 0.5f);
            a.hitBack = Sounds(go, "hitBack", 4, 0.5f);
            a.hitFront = Sounds(go, "hitFront", 4, 0.5f);
            a.hitBombPile = Sounds(go, "hitBombPile", 4, 0.5f);
            a.bombSounds = Sounds(go, "bombSounds", 4, 1f);
            a.pickUpBombSoundsSherman = Sounds(go, "pickUpBombSoundsSherman", 4, 0.5f);
            a.pickUpBombSoundsHelmut = Sounds(go, "pickUpBombSoundsHelmut", 4, 0.5f);
            a.pickUpBombSoundsNikolai = Sounds(go, "pickUpBombSoundsNikolai", 4, 0.5f);
            a.pickUpBombSoundsLouis = Sounds(go, "pickUpBombSoundsLouis", 4, 0.5f);
            a.tauntSounds = Sounds(go, "tauntSounds", 4, 1f);
            a.killedBySounds = Sounds(go, "killedBySounds", 4, 1f);
            a.victoryTunes = Sounds(go, "victoryTunes", 4, 3f);
            a.victoryTunesTwo = Sounds(go, "victoryTunesTwo", 4, 3f);
            a.victoryVoice = Sounds(go, "victoryVoice", 4, 1.5f);
            a.characterChosen = Sounds(go, "characterChosen", 4, 1f);
            a.playerHitsWater = Sound(go, "playerHitsWater", 0.5f);
            a.launchPlayer = Sound(go, "launchPlayer", 0.5f);
            a.redTeamWins = Sound(go, "redTeamWins", 1.5f);
            a.blueTeamWins = Sound(go, "blueTeamWins", 1.5f);
            a.victoryTeamTune = Sound(go, "victoryTeamTune", 3f);
            a.standardMenuSounds = Sounds(go, "standardMenuSounds", 3, 0.5f);
            a.levelMenuSounds = Sounds(go, "levelMenuSounds", 3, 0.5f);
        }

        static GameObject Sound(GameObject parent, string name, float length)
        {
            GameObject go = Prefabs.Node(name, parent, Vector3.zero);
            AudioSource source = go.AddComponent<AudioSource>();
            // Each source gets its own placeholder clip of the given length and is set not to play
            // on awake.
            source.clip = Art.Clip(name, length);
            source.playOnAwake = false;
            return go;
        }

        static GameObject[] Sounds(GameObject parent, string name, int count, float length)
        {
            GameObject[] list = new GameObject[count];
            // Names get bracketed indexes, so the third hitBack clip is "hitBack[2]".
            for (int i = 0; i < count; i++) list[i] = Sound(parent, name + "[" + i + "]", length);
            return list;
        }

        /// <summary>
        /// The camera is tagged "MainCamera". The position is set before LookAt, because LookAt
        /// aims from the current position, here toward the origin.
        /// </summary>
        static void AddCamera(Vector3 position)
        {
            GameObject go = new GameObject("Main Camera");
            go.tag = "MainCamera";
            go.AddComponent<Camera>();
            go.transform.position = position;
            go.transform.LookAt(Vector3.zero);
        }

        /// <summary>
        /// generate only toggles the Generate component's enabled flag; every prefab and setting is
        /// assigned either way.
        /// </summary>
        static void LevelObjects(bool generate)
        {
            GameObject go = new GameObject("Grid_Creator");
            Generate g = go.AddComponent<Generate>();
            g.enabled = generate;
            g.Default_Tile = Prefabs.Tile("Default_Tile", false);
            // Only the "hexagon" tile carries Tile_Script; the default, grass and dirt tiles are
            // plain.
            g.Tiles = new[] { Prefabs.Tile("hexagon", true) };
            g.Grass_Tiles = new[] { Prefabs.Tile("grass_1", false), Prefabs.Tile("grass_2", false) };
            g.Dirt_Tiles = new[] { Prefabs.Tile("dirt_1", false), Prefabs.Tile("dirt_2", false) };
            g.Wall_Slope = Prefabs.WallSlope();
            g.Wall_Straight = Prefabs.WallStraight();
            g.Water = Prefabs.Water("Water");
            // After the prop rotation, each part stands along its Z size: 1.2 tall for the tree
            // parts and 3 for the rock.
            g.Tree_Tiles = new[] { Prefabs.Prop("tree_root", new Vector3(0.6f, 0.6f, 1.2f)), Prefabs.Prop("tree_trunk", new Vector3(0.4f, 0.4f, 1.2f)), Prefabs.Prop("tree_canopy", new Vector3(2f, 2f, 1.2f)) };
            g.Wood_Tile = Prefabs.Prop("wood", new Vector3(1.6f, 1.4f, 0.4f));
            g.Rock_Pilar = Prefabs.Prop("rock", new Vector3(1f, 1f, 3f));
            g.Boat = Prefabs.Boat();
            g.Water_Rings = Prefabs.WaterRings();
            // Water_Bubbles is an empty object built as an asset, with no components.
            g.Water_Bubbles = Prefabs.Asset(() => new GameObject("Water_Bubbles"));
            g.Water_Splash_Small = Prefabs.Effect("Water_Splash_Small", 1f);
            g.end_game = false;
            g.Destroy_Tops_Only = false;
            g.Drop_Last_Tiles = false;
            g.Drift_Up_n_Down = false;
            g.Drift_Up_Only = false;
            g.Random_Pos_Offset = false;
            g.Drift_Time = 1f;
            g.Up_Time = 5f;
            g.Down_Time = 5f;
            g.Random_Time = 2f;
            g.First_Up_Random_Offset = 3f;
            g.Bubble_Time = 1f;

            GameObject waves = new GameObject("waves");
            // The waves object is on layer 2, with a trigger box 60 by 60 and 1 tall, centred 100
            // below the object's origin.
            waves.layer = 2;
            Prefabs.Box<BoxCollider>(waves, new Vector3(0f, -100f, 0f), new Vector3(60f, 1f, 60f), true);
            WaveGen wave = waves.AddComponent<WaveGen>();
            wave.wavePrefab = Prefabs.Wave();
            wave.numberOfWaves = 6;

            GameObject kill = new GameObject("kill");
            kill.tag = "kill";
            // A solid 400 by 2 by 400 box tagged "kill", placed at y -12 so that it spans -13 to
            // -11.
            Prefabs.Box<BoxCollider>(kill, Vector3.zero, new Vector3(400f, 2f, 400f), false);
            kill.transform.position = new Vector3(0f, -12f, 0f);

            // A fresh Boat prefab is copied into the scene at (-8, 0, 8) and renamed "boat". The
            // boat prefab given to Generate is a separate object.
            GameObject boat = Object.Instantiate(Prefabs.Boat(), new Vector3(-8f, 0f, 8f), Quaternion.identity) as GameObject;
            boat.name = "boat";

            // Built directly rather than through Prefabs.Asset, at (-10, 0.3, 6), with the bomb's
            // mesh size and the "bomb_shine" material.
            GameObject shiner = Prefabs.Shape("BombShiner", null, new Vector3(-10f, 0.3f, 6f), Art.Box("bomb", new Vector3(0.6f, 0.6f, 0.6f)), "bomb_shine");
            BombShiner shine = shiner.AddComponent<BombShiner>();
            shine.scroll = true;
            shine.scrollAmount = 0.01f;
        }

        /// <summary>
        /// The editor scene has only a camera, set higher at (0, 20, -10), and the Level_Editor
        /// with three plain tiles, water, props and a boat.
        /// </summary>
        public static void BuildLevelEditor()
        {
            AddCamera(new Vector3(0f, 20f, -10f));
            Level_Editor editor = new GameObject("Level_Editor").AddComponent<Level_Editor>();
            editor.Default_Tile = Prefabs.Tile("Default_Tile", false);
            editor.Tiles = new[] { Prefabs.Tile("grass", false), Prefabs.Tile("dirt", false), Prefabs.Tile("stone", false) };
            editor.Water = Prefabs.Water("Water");
            editor.Tree_Tiles = new[] { Prefabs.Prop("tree_root", new Vector3(0.6f, 0.6f, 1.2f)), Prefabs.Prop("tree_trunk", new Vector3(0.4f, 0.4f, 1.2f)), Prefabs.Prop("tree_canopy", new Vector3(2f, 2f, 1.2f)) };
            editor.Wood_Tile = Prefabs.Prop("wood", new Vector3(1.6f, 1.4f, 0.4f));
            editor.Rock_Pilar = Prefabs.Prop("rock", new Vector3(1f, 1f, 3f));
            editor.Boat = Prefabs.Boat();
            editor.Width = 16;
            editor.Height = 12;
            editor.LevelName = "new_level";
            editor.Dynamic_Mesh_Size = true;
        }
    }
}
