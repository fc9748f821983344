// The host's part (Unity's scenes, frames and input) built in code: the prefabs, with their children, components, tags, layers and values.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Builds every prefab in code, and nothing is cached. Each call makes fresh objects: for
    /// example, each CharacterHolder gets its own Bomb, projectors and effects, and two calls to
    /// Tile with the same name yield two separate prefabs.
    /// </summary>
    public static class Prefabs
    {
        /// <summary>
        /// The same index selects a character throughout this class. CharacterModel,
        /// CharacterHolder and the colors table all use it, and values outside 0 to 3 throw
        /// IndexOutOfRangeException.
        /// </summary>
        public static readonly string[] Characters = { "Sherman", "Helmut", "Nikolai", "Louis" };
        /// <summary>
        /// One bomb colour per character index, in Characters order. teamColors is a single array
        /// handed to every holder, so all holders share the same instance.
        /// </summary>
        static readonly Color[] colors = { new Color(0.2f, 0.8f, 0.2f, 1f), new Color(1f, 0.4f, 0.7f, 1f), new Color(1f, 0.5f, 0f, 1f), new Color(1f, 0.9f, 0.1f, 1f) };
        static readonly Color[] teamColors = { new Color(0.9f, 0.1f, 0.1f, 1f), new Color(0.1f, 0.2f, 0.9f, 1f) };

        /// <summary>
        /// Engine.MakingAssets is held true while build runs and is restored to its previous value
        /// in the finally block, even if build throws. Nested calls, such as Bomb building its
        /// trail, therefore leave the flag true until the outermost call returns.
        /// </summary>
        public static GameObject Asset(Func<GameObject> build)
        {
            bool was = Engine.MakingAssets;
            Engine.MakingAssets = true;
            try { return build(); }
            finally { Engine.MakingAssets = was; }
        }

        /// <summary>
        /// The parent is attached before localPosition is set, so local is an offset from the
        /// parent. With a null parent, local is the position in the world.
        /// </summary>
        public static GameObject Node(string name, GameObject parent, Vector3 local)
        {
            GameObject go = new GameObject(name);
            if (parent != null) go.transform.parent = parent.transform;
            go.transform.localPosition = local;
            return go;
        }

        /// <summary>
        /// Each call adds a new material from Art.Mat, named after the material argument, while the
        /// mesh passed in is used as given.
        /// </summary>
        public static GameObject Shape(string name, GameObject parent, Vector3 local, Mesh mesh, string material)
        {
            GameObject go = Node(name, parent, local);
            go.AddComponent<MeshFilter>().sharedMesh = mesh;
            go.AddComponent<MeshRenderer>().sharedMaterial = Art.Mat(material);
            return go;
        }

        /// <summary>
        /// The type parameter lets a caller add a BoxCollider subtype and get it back typed, with
        /// its centre, size and trigger flag already set.
        /// </summary>
        public static T Box<T>(GameObject go, Vector3 center, Vector3 size, bool trigger) where T : BoxCollider
        {
            T box = go.AddComponent<T>();
            box.center = center;
            box.size = size;
            box.isTrigger = trigger;
            return box;
        }

        public static SphereCollider Sphere(GameObject go, float radius, bool trigger)
        {
            SphereCollider sphere = go.AddComponent<SphereCollider>();
            sphere.radius = radius;
            sphere.isTrigger = trigger;
            return sphere;
        }

        /// <summary>
        /// Makes a one-shot emitter whose maxEnergy is the given number of seconds, paired with an
        /// animator set to autodestruct.
        /// </summary>
        public static GameObject Effect(string name, float seconds)
        {
            return Asset(() =>
            {
                GameObject go = new GameObject(name);
                ParticleEmitter emitter = go.AddComponent<ParticleEmitter>();
                emitter.oneShot = true;
                emitter.maxEnergy = seconds;
                go.AddComponent<ParticleAnimator>().autodestruct = true;
                return go;
            });
        }

        public static GameObject SelectionCursor()
        {
            return Asset(() =>
            {
                GameObject go = new GameObject("SelectionCursor");
                go.AddComponent<SelectionCursor>();
                // The cursor uses the same button and axis map as the pause menu built in Scenes,
                // through SelectionMap.
                SelectionMap(go.AddComponent<SelectionInput>());
                return go;
            });
        }

        /// <summary>
        /// Maps the menu actions onto pad controls. A confirms, B deselects, Start readies, Back
        /// quits, the d-pad gives the four directions and the left stick gives both move axes.
        /// </summary>
        public static void SelectionMap(SelectionInput input)
        {
            input.confirm = SelectionInput.Buttons.Button_A;
            input.deselect = SelectionInput.Buttons.Button_B;
            input.playerReady = SelectionInput.Buttons.Start;
            input.quit = SelectionInput.Buttons.Back;
            input.up = SelectionInput.Buttons.DPad_UP;
            input.down = SelectionInput.Buttons.DPad_DOWN;
            input.left = SelectionInput.Buttons.DPad_LEFT;
            input.right = SelectionInput.Buttons.DPad_RIGHT;
            input.moveHorizontal = SelectionInput.Axis.ThumbStick_Left_X;
            input.moveVertical = SelectionInput.Axis.ThumbStick_Left_Y;
        }

        public static GameObject CharacterModel(int index)
        {
            string type = Characters[index];
            bool leftHanded = type == "Louis" || type == "Nikolai";
            return Asset(() =>
            {
                // The model root is named after the character, while its body shape, mesh and
                // material use the lower-cased name.
                GameObject model = new GameObject(type);
                Animation animation = model.AddComponent<Animation>();
                animation.AddClip("idle", 2f, true);
                animation.AddClip("walk", 1f, true);
                animation.AddClip("jump", 0.8f, false);
                animation.AddClip("doublejump", 0.6f, false);
                animation.AddClip("throw", 0.5f, false);
                animation.AddClip("holdbomb", 1f, true);
                animation.AddClip("grab", 0.6f, false);
                animation.AddClip("scrabble", 1f, true);
                animation.AddClip("taunt", 1.5f, false);
                animation.AddClip("flyforward", 1f, true);
                animation.AddClip("flybackward", 1f, true);

                // The body box is 1.6 tall and centred 0.8 up, so it spans y 0 to 1.6 from the
                // model's origin. This is the same span as the holder's capsule.
                Shape(type.ToLower(), model, new Vector3(0f, 0.8f, 0f), Art.Box(type.ToLower(), new Vector3(0.8f, 1.6f, 0.8f)), type.ToLower());
                GameObject root = Node("root", model, Vector3.zero);
                // The bones chain root, pelvis_controller, center, abdomen, chest, neck, head and
                // crown. Their local y offsets add up to 0.6 + 0 + 0.2 + 0.3 + 0.2 + 0.1 + 0.15 =
                // 1.55 at the crown.
                GameObject pelvis = Node("pelvis_controller", root, new Vector3(0f, 0.6f, 0f));
                GameObject center = Node("center", pelvis, Vector3.zero);
                GameObject abdomen = Node("abdomen", center, new Vector3(0f, 0.2f, 0f));
                GameObject chest = Node("chest", abdomen, new Vector3(0f, 0.3f, 0f));
                GameObject crown = Node("crown", Node("head", Node("neck", chest, new Vector3(0f, 0.2f, 0f)), new Vector3(0f, 0.1f, 0f)), new Vector3(0f, 0.15f, 0f));
                // The stars sit 0.3 above the crown, at y 1.85 within the model, and start with
                // their renderer disabled.
                GameObject stars = Shape("DizzyStars", crown, new Vector3(0f, 0.3f, 0f), Art.Box("DizzyStars", new Vector3(0.6f, 0.1f, 0.6f)), "DizzyStars");
                stars.renderer.enabled = false;
                Dizzy dizzy = stars.AddComponent<Dizzy>();
                dizzy.horizontalRotation = 0;
                dizzy.verticalRotation = 180;
                // Only the character at index 0 gets a helm box, which is placed on the crown.
                if (type == "Sherman") Shape("helm", crown, Vector3.zero, Art.Box("helm", new Vector3(0.5f, 0.3f, 0.5f)), "helm");
                foreach (string side in new[] { "right", "left" })
                {
                    // x is 0.3 on the right and -0.3 on the left. The shoulder sits (±0.3, 0.2, 0)
                    // from the chest, the upper arm a further (±0.15, -0.2, 0), the forearm 0.25
                    // lower, and the hand 0.25 lower and 0.2 forward. Names come out as
                    // "rightHand", "leftShoulder" and so on.
                    float x = side == "right" ? 0.3f : -0.3f;
                    GameObject shoulder = Node(side + "Shoulder", chest, new Vector3(x, 0.2f, 0f));
                    GameObject fore = Node(side + "ForeArm", Node(side + "UpperArm", shoulder, new Vector3(x * 0.5f, -0.2f, 0f)), new Vector3(0f, -0.25f, 0f));
                    Node(side + "Hand", fore, new Vector3(0f, -0.25f, 0.2f));
                }
                return model;
            });
        }

        public static GameObject CharacterHolder(int index)
        {
            string type = Characters[index];
            return Asset(() =>
            {
                GameObject go = new GameObject(type + "Holder");
                go.tag = "character";
                // The holder is tagged "character" and put on layer 8, which Scenes.Register sets
                // to ignore collisions with layers 11 and 12.
                go.layer = 8;

                CharacterScript script = go.AddComponent<CharacterScript>();
                script.type = type;
                script.playerTexture = Art.Mat("playerTexture " + type);
                // Two versus materials and the shared team colour array sit alongside the
                // per-character bomb colour taken from colors[index].
                script.playerVersusTexture = Art.Mats("playerVersusTexture", 2);
                script.shermanHelmMaterial = Art.Mat("shermanHelmMaterial");
                script.bomb_color = colors[index];
                script.bombVersusColor = teamColors;
                // Each prefab field assigned from here down is built fresh for this holder by its
                // own builder.
                script.pre_bomb = Bomb();
                script.pre_projector = Projector("pre_projector");
                script.pre_versus_projector = new[] { Projector("pre_versus_projector[0]"), Projector("pre_versus_projector[1]") };
                script.pre_dj = Effect("pre_dj", 1f);
                script.pre_bomb_pickup = Effect("pre_bomb_pickup", 1f);
                script.pre_jump_trail = Effect("pre_jump_trail", 1f);
                script.pre_ass_particle = AssParticle();
                script.pre_explosion = Effect("pre_explosion", 1.5f);
                script.pre_big = Effect("pre_big", 2f);
                script.pre_gibshooter = GibShooter();
                script.pre_spawn_landing = Effect("pre_spawn_landing", 1f);
                script.waterSplash = Effect("waterSplash", 1f);

                // The pad map for play: the left stick moves, A jumps, X throws, Y acts, B drops,
                // Back taunts and Start restarts.
                CharacterInput input = go.AddComponent<CharacterInput>();
                input.moveHorizontal = CharacterInput.Axis.ThumbStick_Left_X;
                input.moveVertical = CharacterInput.Axis.ThumbStick_Left_Y;
                input.jump = CharacterInput.Buttons.Button_A;
                input.throwObject = CharacterInput.Buttons.Button_X;
                input.action = CharacterInput.Buttons.Button_Y;
                input.dropObject = CharacterInput.Buttons.Button_B;
                input.taunt = CharacterInput.Buttons.Back;
                input.restart = CharacterInput.Buttons.Start;

                go.AddComponent<CharacterAnimation>();

                CreateGUI gui = go.AddComponent<CreateGUI>();
                gui.playerTag = Art.Tex("playerTag", 256, 256);
                gui.playerTagRed = Art.Tex("playerTagRed", 256, 256);
                gui.playerTagBlue = Art.Tex("playerTagBlue", 256, 256);
                // There are four 64 by 64 bomb textures for each of the three colour sets, and ten
                // life textures of the same size.
                gui.bombTextures = Art.Texs("bombTextures", 4, 64, 64);
                gui.bombTexturesRed = Art.Texs("bombTexturesRed", 4, 64, 64);
                gui.bombTexturesBlue = Art.Texs("bombTexturesBlue", 4, 64, 64);
                gui.lifeTextures = Art.Texs("lifeTextures", 10, 64, 64);
                gui.gameOverBackground = Art.Tex("gameOverBackground", 1920, 1080);

                go.AddComponent<CursorScript>().MoveSpeedMod = 0.4f;

                Properties properties = go.AddComponent<Properties>();
                properties.weight = 1;
                properties.speed = 5f;
                properties.slowSpeed = 2.5f;
                properties.poweredUpSpeed = 6f;
                properties.jumpHeight = 7f;
                properties.doubleJumpHeight = 6f;
                properties.currentBombs = 2;
                properties.scaleFactorMovingWithoutBombs = 1f;
                properties.scaleFactorWhenPowerUpReady = 1.5f;
                properties.shrinkWhenScaleIs = 0.3f;
                properties.scaleFactorOnBombHit = 0.05f;
                properties.bombsHitBeforePlayerShrinks = 8;

                // The holder's mass is 2.5, against 1 for a bomb and 0.2 for a gib.
                go.AddComponent<Rigidbody>().mass = 2.5f;
                CapsuleCollider capsule = go.AddComponent<CapsuleCollider>();
                // A centre of 0.8 and a height of 1.6 cover y 0 to 1.6, the same span as the
                // model's body box. The radius of 0.4 matches that box's half-width.
                capsule.center = new Vector3(0f, 0.8f, 0f);
                capsule.radius = 0.4f;
                capsule.height = 1.6f;
                return go;
            });
        }

        public static GameObject Projector(string name)
        {
            return Asset(() =>
            {
                GameObject go = new GameObject(name);
                go.AddComponent<Projector>();
                return go;
            });
        }

        public static GameObject AssParticle()
        {
            return Asset(() =>
            {
                GameObject go = new GameObject("pre_ass_particle");
                go.AddComponent<ParticleEmitter>();
                go.AddComponent<ParticleAnimator>();
                return go;
            });
        }

        public static GameObject Bomb()
        {
            return Asset(() =>
            {
                GameObject go = new GameObject("Bomb");
                Bomb bomb = go.AddComponent<Bomb>();
                // The trail prefab is built by a nested Asset call. The bomb's own TrailRenderer,
                // added below, starts disabled.
                bomb.pre_trail = Asset(() =>
                {
                    GameObject trail = new GameObject("pre_trail");
                    trail.AddComponent<TrailRenderer>();
                    return trail;
                });
                bomb.waterSplash = Effect("waterSplash", 1f);
                go.AddComponent<Rigidbody>().mass = 1f;
                // The solid sphere's radius of 0.3 equals half the 0.6 bomb box.
                Sphere(go, 0.3f, false);
                go.AddComponent<TrailRenderer>().enabled = false;
                GameObject model = Shape("bomb", go, Vector3.zero, Art.Box("bomb", new Vector3(0.6f, 0.6f, 0.6f)), "bomb");
                // The shadow projector is a child of the bomb mesh rather than of the bomb root.
                Node("bomb_shadow", model, Vector3.zero).AddComponent<Projector>();
                return go;
            });
        }

        public static GameObject BombPile(int bombs)
        {
            return Asset(() =>
            {
                GameObject go = new GameObject("BombPile");
                go.tag = "bombstack";
                go.AddComponent<BombPickup>();
                Sphere(go, 0.6f, true);
                // Bomb i sits at x = 0.25 * (i - 1), so three bombs sit at -0.25, 0 and 0.25, and
                // each extra bomb goes a further 0.25 to the right. With zero bombs, only the 0.6
                // trigger sphere remains.
                for (int i = 0; i < bombs; i++)
                    Shape("bomb_" + i, go, new Vector3(0.25f * (i - 1), 0.1f, 0f), Art.Box("bomb", new Vector3(0.5f, 0.5f, 0.5f)), "bomb");
                return go;
            });
        }

        public static GameObject KillMessage()
        {
            return Asset(() =>
            {
                GameObject go = new GameObject("KillMessage");
                KillMessage message = go.AddComponent<KillMessage>();
                message.playerTags = Art.Texs("playerTags", 4, 256, 256);
                message.playerTagsRed = Art.Texs("playerTagsRed", 4, 256, 256);
                message.playerTagsBlue = Art.Texs("playerTagsBlue", 4, 256, 256);
                message.suicideOverlay = Art.Tex("suicideOverlay", 256, 256);
                message.killIcon = Art.Tex("killIcon", 128, 128);
                return go;
            });
        }

        public static GameObject PuzzlePiece()
        {
            return Asset(() =>
            {
                // The game places a piece at a tile's centre (Globals.SpawnPiece), so the piece and its trigger sit above the pivot, on the tile's top.
                GameObject go = new GameObject("PuzzlePiece");
                go.tag = "puzzlepiece";
                Shape("puzzle_piece", go, new Vector3(0f, 0.9f, 0f), Art.Box("puzzle_piece", new Vector3(0.6f, 0.6f, 0.2f)), "puzzle_piece");
                Sphere(go, 0.5f, true).center = new Vector3(0f, 0.9f, 0f);
                return go;
            });
        }

        public static GameObject GibShooter()
        {
            return Asset(() =>
            {
                GameObject go = new GameObject("GibShooter");
                GibShooter shooter = go.AddComponent<GibShooter>();
                // Each of the three gib prefabs comes from a separate builder call, so none are
                // shared with other shooters.
                shooter.gibPrefabs = new List<GameObject> { Gib("gib_head"), Gib("gib_arm"), Gib("gib_leg") };
                shooter.minEmitting = 4;
                shooter.maxEmitting = 8;
                shooter.gibLife = 2f;
                shooter.emitSpeed = 6.67f;
                shooter.birthDelay = 0.02f;
                shooter.fadingSpeed = 0.1f;
                shooter.spawnOffset = 0.3f;
                shooter.rotationSpeed = 10f;
                shooter.useExplosion = false;
                return go;
            });
        }

        static GameObject Gib(string name)
        {
            return Asset(() =>
            {
                // A gib is a root-level 0.3 cube with a rigidbody of mass 0.2 and a solid box
                // collider the same size as its mesh.
                GameObject go = Shape(name, null, Vector3.zero, Art.Box(name, new Vector3(0.3f, 0.3f, 0.3f)), name);
                go.AddComponent<Rigidbody>().mass = 0.2f;
                Box<BoxCollider>(go, Vector3.zero, new Vector3(0.3f, 0.3f, 0.3f), false);
                return go;
            });
        }

        public static GameObject Tile(string name, bool withScript)
        {
            return Asset(() =>
            {
                Mesh hexagon = Art.Box("hexagon", new Vector3(2f, 1.732f, 1.2f));
                GameObject go = Shape(name, null, Vector3.zero, hexagon, name);
                // Rotating 270° about X turns the mesh's local Z onto world Y. The 1.2 depth
                // therefore becomes the tile's height, and the 1.732 extent lies along world Z.
                go.transform.rotation = Quaternion.AngleAxis(270f, Vector3.right);
                go.tag = "tile";
                go.layer = 10;
                // The collider uses the same mesh object as the renderer.
                go.AddComponent<MeshCollider>().sharedMesh = hexagon;
                // Only tiles built with withScript get the grass_plane child and a Tile_Script; in
                // Scenes, that is the "hexagon" tile of LevelObjects.
                if (withScript)
                {
                    Node("grass_plane", go, Vector3.zero);
                    go.AddComponent<Tile_Script>();
                }
                return go;
            });
        }

        public static GameObject WallSlope()
        {
            return Asset(() =>
            {
                // Wall meshes are centred 0.9 below the pivot and are 0.2 thick, so they occupy y
                // -1.0 to -0.8.
                GameObject go = Shape("Wall_Slope", null, Vector3.zero, new Mesh("wall_slope", new Bounds(new Vector3(0f, -0.9f, 0f), new Vector3(1f, 0.2f, 1.2f))), "wall_slope");
                go.AddComponent<MeshCollider>();
                // The slope's wall_under child sits 0.6 back along Z.
                Shape("wall_under", go, new Vector3(0f, 0f, -0.6f), Art.Box("wall_under", new Vector3(1f, 0.2f, 0.6f)), "wall_under");
                return go;
            });
        }

        public static GameObject WallStraight()
        {
            return Asset(() =>
            {
                GameObject go = Shape("Wall_Straight", null, Vector3.zero, new Mesh("wall_straight", new Bounds(new Vector3(0f, -0.9f, 0f), new Vector3(1f, 0.2f, 1.2f))), "wall_straight");
                go.AddComponent<MeshCollider>();
                return go;
            });
        }

        public static GameObject Prop(string name, Vector3 size)
        {
            return Asset(() =>
            {
                GameObject go = Shape(name, null, Vector3.zero, Art.Box(name, size), name);
                // Props get the tiles' rotation, so size.z becomes the height; for example, the
                // rock at (1, 1, 3) stands 3 tall. The collider reuses the filter's mesh, and
                // props are tagged "prop" on layer 13.
                go.transform.rotation = Quaternion.AngleAxis(270f, Vector3.right);
                go.AddComponent<MeshCollider>().sharedMesh = go.GetComponent<MeshFilter>().sharedMesh;
                go.tag = "prop";
                go.layer = 13;
                return go;
            });
        }

        public static GameObject Boat()
        {
            return Asset(() =>
            {
                GameObject go = Shape("Boat", null, Vector3.zero, Art.Box("boat", new Vector3(1f, 0.6f, 2.5f)), "boat");
                // Unlike props, the boat keeps its mesh unrotated and uses a box collider equal to
                // the mesh size, with the same "prop" tag and layer 13.
                Box<BoxCollider>(go, Vector3.zero, new Vector3(1f, 0.6f, 2.5f), false);
                go.tag = "prop";
                go.layer = 13;
                Boat boat = go.AddComponent<Boat>();
                boat.min = -0.1f;
                boat.max = 0.1f;
                boat.speed = 0.2f;
                // The flat water_rings child, 2 by 3, is parented to the boat, so the rings move
                // with it.
                Shape("water_rings", go, Vector3.zero, Art.Box("water_rings", new Vector3(2f, 0.01f, 3f)), "water_rings");
                return go;
            });
        }

        public static GameObject WaterRings()
        {
            return Asset(() => Shape("Water_Rings", null, Vector3.zero, Art.Box("water_rings", new Vector3(2.4f, 0.01f, 2.4f)), "water_rings"));
        }

        public static GameObject Water(string name)
        {
            return Asset(() =>
            {
                // The water mesh is 200 by 200 with its top at y 0, because the 1-tall bounds are
                // centred at -0.5. It is tagged "water" on layer 4.
                GameObject go = Shape(name, null, Vector3.zero, new Mesh("water", new Bounds(new Vector3(0f, -0.5f, 0f), new Vector3(200f, 1f, 200f))), "water");
                go.tag = "water";
                go.layer = 4;
                TextureAnimator animator = go.AddComponent<TextureAnimator>();
                animator.animateTexture = true;
                animator.scroll = true;
                animator.framesPerSecond = 10;
                animator.scrollAmountX = 0.001f;
                animator.scrollAmountY = 0.0005f;
                // The animator gets four 512 by 512 frames, named "frames[0]" to "frames[3]".
                animator.frames = Art.Texs("frames", 4, 512, 512);
                return go;
            });
        }

        public static GameObject Wave()
        {
            // A flat 1 by 0.3 mesh, 0.01 thick, used as WaveGen's prefab in Scenes.
            return Asset(() => Shape("wave", null, Vector3.zero, Art.Box("wave", new Vector3(1f, 0.01f, 0.3f)), "wave"));
        }
    }
}
