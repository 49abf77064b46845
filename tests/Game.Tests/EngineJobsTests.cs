/*
 * Drives single engine scripts through simulated frames and checks what each does to the scene:
 * timed showing of objects, one coroutine waiting on another, projection of 3D colliders onto 2D
 * circles, texture and animation stepping, sounds and mixers, particle emission and sizing,
 * capture to PNG, scene loading, visibility and link parsing. Each test builds its objects in
 * code, often with the GameObject inactive so fields are set before the component wakes. It then
 * moves time on with EngineHost.RunFrame for one frame or Run for a span, and asserts on the
 * result. MainCamera is the one helper the tests share.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

namespace Game.Tests
{
    /// <summary>The jobs of the scripts that need only the engine.</summary>
    public class EngineJobsTests : EngineTest
    {
        /// <summary>
        /// Makes a camera tagged MainCamera at the given position, so scripts that look up the main
        /// camera find it; the projection and visibility tests measure from this position.
        /// </summary>
        static Camera MainCamera(Vector3 position)
        {
            var cam = new GameObject("Main Camera").AddComponent<Camera>();
            cam.tag = "MainCamera";
            cam.transform.position = position;
            return cam;
        }

        [Fact]
        public void Delay_HidesAtStartAndShowsAfterItsTime()
        {
            var go = new GameObject("tip");
            go.AddComponent<Delay>().delayTime = 0.5f;
            // The first frame runs the component's start, which hides the object. At 0.42 s in all
            // it is still inside its 0.5 s delay, and the next 0.2 s takes it past.
            EngineHost.RunFrame(0.02f);
            Assert.False(go.activeSelf);
            Run(0.4f);
            Assert.False(go.activeSelf);
            Run(0.2f);
            Assert.True(go.activeSelf);
        }

        [Fact]
        public void DelayList_ShowsItsObjectsInOrderAtTheirTimes()
        {
            var a = new GameObject("a");
            var b = new GameObject("b");
            var c = new GameObject("c");
            var list = new GameObject("list").AddComponent<DelayList>();
            list.delayShowObjs = new[] { a, b, c };
            list.delayTimes = new[] { 0.2f, 0.6f };
            // each timer shows the next object in order, so c's zero delay shows a
            EngineHost.RunFrame(0.02f);
            Assert.True(a.activeSelf);
            Assert.False(b.activeSelf || c.activeSelf);
            // At 0.32 s b's 0.2 s timer has passed but c's 0.6 s has not; the next 0.4 s (0.72 s
            // in all) passes c's time too.
            Run(0.3f);
            Assert.True(b.activeSelf);
            Assert.False(c.activeSelf);
            Run(0.4f);
            Assert.True(c.activeSelf);
            // an empty slot still takes its turn, and the object after it shows
            var d = new GameObject("d");
            var gap = new GameObject("gap").AddComponent<DelayList>();
            gap.delayShowObjs = new[] { null, d };
            gap.delayTimes = new[] { 0.1f, 0.2f };
            // The 0.3 s run covers both of this list's timers, 0.1 s for the empty slot and 0.2 s
            // for d.
            Run(0.3f);
            Assert.True(d.activeSelf);
        }

        /// <summary>
        /// WaitLoad starts Load and polls the shared DoneCoroutine flag once per frame. Load sets
        /// the flag only after its 0.5 s wait, so resumed turns true on the first poll that sees
        /// the flag.
        /// </summary>
        class Loader : MonoBehaviour
        {
            public DoneCoroutine done = new DoneCoroutine();
            public bool resumed;

            public IEnumerator Load()
            {
                yield return new WaitForSeconds(0.5f);
                done.isDoneCoroutine = true;
            }

            public IEnumerator WaitLoad()
            {
                StartCoroutine(Load());
                while (!done.isDoneCoroutine) yield return null;
                resumed = true;
            }
        }

        [Fact]
        public void DoneCoroutine_LetsOneCoroutineWaitForAnother()
        {
            var loader = new GameObject("loader").AddComponent<Loader>();
            loader.StartCoroutine(loader.WaitLoad());
            // At 0.3 s the 0.5 s wait is not over, so neither flag is set; by 0.6 s Load has set
            // done and WaitLoad's next poll has resumed.
            Run(0.3f);
            Assert.False(loader.done.isDoneCoroutine || loader.resumed);
            Run(0.3f);
            Assert.True(loader.resumed);
        }

        [Fact]
        public void FishCollidersTo2D_ProjectsEachSphereOntoTheNearPlane()
        {
            Camera cam = MainCamera(new Vector3(0, 0, -10));
            var prefab = new GameObject("circle");
            prefab.AddComponent<CircleCollider2D>();
            var fish = new GameObject("fish");
            fish.transform.position = new Vector3(2, 1, 0);
            var sphere = fish.AddComponent<SphereCollider>();
            sphere.radius = 1f;
            // The script makes its circle from this prefab, which itself carries a
            // CircleCollider2D.
            fish.AddComponent<FishCollidersTo2D>().criclePrefab = prefab;
            EngineHost.RunFrame(0.02f);
            // Finds the circle the script made by leaving out the prefab.
            CircleCollider2D circle = Array.Find(UnityEngine.Object.FindObjectsOfType<CircleCollider2D>(), c => c.gameObject != prefab);
            // on the near plane (z = -9.7), the centre is scaled towards the eye by 0.3 / 10
            Assert.Equal(0.06f, circle.transform.position.x, 3);
            Assert.Equal(0.03f, circle.transform.position.y, 3);
            Assert.Equal(-9.7f, circle.transform.position.z, 3);
            Assert.Equal(0.03f, circle.radius, 4);
            // the circle, not a child of the fish, goes with it
            UnityEngine.Object.Destroy(fish);
            // A short run lets the destroy take effect. The null check uses the engine's equality,
            // under which a destroyed object equals null.
            Run(0.05f);
            Assert.True(circle == null);
        }

        [Fact]
        public void FishOffsetAnim_StartsItsAnimationAtItsOffsetUnlessSwitchedOffAtOnce()
        {
            Animation[] swims = new Animation[2];
            for (int i = 0; i < 2; i++)
            {
                swims[i] = new GameObject("fish" + i).AddComponent<Animation>();
                swims[i].clip = new AnimationClip { name = "swim" };
                // Only the first fish keeps FishOffsetAnim enabled; the second is disabled before
                // any frame runs, so its start never applies an offset.
                swims[i].gameObject.AddComponent<FishOffsetAnim>().enabled = i == 0;
            }
            EngineHost.RunFrame(0.02f);
            // The enabled one puts the clip's normalized time at its own offset. The offset must
            // be above zero to tell it from the untouched clip.
            Assert.Equal(swims[0].GetComponent<FishOffsetAnim>().offset, swims[0]["swim"].normalizedTime);
            Assert.True(swims[0]["swim"].normalizedTime > 0);
            Assert.Equal(0f, swims[1]["swim"].normalizedTime);
        }

        [Fact]
        public void FlashAni_StepsEachMaterialAlongItsStripAndRestartsOnEnable()
        {
            var go = new GameObject("flash");
            // Built inactive so texNum and intervalTime are in place before the component is
            // enabled.
            go.SetActive(false);
            var line = go.AddComponent<LineRenderer>();
            line.sharedMaterials = new[] { new Material(), new Material() };
            var flash = go.AddComponent<FlashAni>();
            flash.texNum = new[] { 4, 2 };
            flash.intervalTime = 0.1f;
            go.SetActive(true);
            // 0.25 s holds two 0.1 s intervals. The expected offsets are two steps of 1/4 along
            // the four-frame strip (0.5) and two steps of 1/2 along the two-frame strip (1).
            Run(0.25f);
            Assert.Equal(0.5f, line.materials[0].GetTextureOffset("_MainTex").y, 3);
            Assert.Equal(1f, line.materials[1].GetTextureOffset("_MainTex").y, 3);
            // Disabling and enabling again puts the first material back at a zero offset without
            // any frame running.
            go.SetActive(false);
            go.SetActive(true);
            Assert.Equal(Vector2.zero, line.materials[0].GetTextureOffset("_MainTex"));
        }

        [Fact]
        public void ForAudioMixer_PlaysSoundsByClipNameAndDrivesItsMixers()
        {
            var root = new GameObject("sounds");
            // The children and their clips exist before the component wakes, since it looks sounds
            // up among the children by clip name.
            root.SetActive(false);
            foreach (string clip in new[] { "shoot", "coin" })
            {
                var child = new GameObject(clip);
                child.transform.SetParent(root.transform);
                child.AddComponent<AudioSource>().clip = new AudioClip { name = clip };
            }
            // One mixer with three groups, two snapshots and one exposed parameter, for the group,
            // snapshot and level calls below.
            var mixer = new AudioMixer("Master", new[] { "Master", "Master/Music", "Master/Effects" }, new[] { "Normal", "Quiet" }, new[] { "MusicVol" });
            var sounds = root.AddComponent<ForAudioMixer>();
            sounds.masterMixers = new[] { mixer };
            root.SetActive(true);

            EngineHost.RunFrame(0.02f);
            AudioSource shoot = sounds.FindAudioSource("shoot");
            sounds.PlayOneShot("shoot");
            Assert.True(shoot.isPlaying);
            shoot.Stop();
            // A one-shot right after the first is ignored even though the source was stopped.
            // After 0.12 s the same call plays again.
            sounds.PlayOneShot("shoot");
            Assert.False(shoot.isPlaying);
            Run(0.12f);
            sounds.PlayOneShot("shoot");
            Assert.True(shoot.isPlaying);
            sounds.Play("coin");
            sounds.Stop("shoot");
            Assert.True(sounds.FindAudioSource("coin").isPlaying);
            Assert.False(shoot.isPlaying);
            Assert.Null(sounds.FindAudioSource("none"));

            // Group lookup takes the mixer's name and a group name, and gives null when no group
            // matches.
            Assert.Equal("Music", sounds.FindMatchingGroups("Master", "Music").name);
            Assert.Null(sounds.FindMatchingGroups("Master", "Voice"));
            sounds.TransitionTo("Master", "Quiet", 1f);
            Assert.Equal("Quiet", mixer.currentSnapshot.name);
            sounds.SetLvl("Master", "MusicVol", -20f);
            float level;
            mixer.GetFloat("MusicVol", out level);
            Assert.Equal(-20f, level);

            AudioSource coin = sounds.FindAudioSource("coin");
            // Destroying the root stops the coin source and leaves the static instance null after
            // the frame.
            UnityEngine.Object.Destroy(root);
            EngineHost.RunFrame(0.02f);
            Assert.False(coin.isPlaying);
            Assert.Null(ForAudioMixer.instance);
        }

        [Fact]
        public void ForParticleSystemEmit_EmitsOneFromEachChildSystemWhenNoneAssigned()
        {
            var root = new GameObject("fx");
            root.SetActive(false);
            var a = root.AddComponent<ParticleSystem>();
            var child = new GameObject("b");
            child.transform.SetParent(root.transform);
            var b = child.AddComponent<ParticleSystem>();
            var emit = root.AddComponent<ForParticleSystemEmit>();
            // With the assigned list empty, Emit uses the systems on the object and its children,
            // the root's own included; two calls give each system two particles.
            emit.particleSystems = new ParticleSystem[0];
            root.SetActive(true);
            emit.Emit();
            emit.Emit();
            Assert.Equal(2, a.particleCount);
            Assert.Equal(2, b.particleCount);
        }

        [Fact]
        public void ForParticleSystemSize_ScalesStartSizesToTheCameraAspect()
        {
            // The component reads this camera's aspect of 2.
            MainCamera(Vector3.zero).aspect = 2f;
            var go = new GameObject("fx");
            go.SetActive(false);
            var ps = go.AddComponent<ParticleSystem>();
            ps.startSize = 2f;
            go.AddComponent<ForParticleSystemSize>().particleSystems = new[] { ps };
            go.SetActive(true);
            // For aspect 2, a start size of 2 is expected to become 2.25.
            Assert.Equal(2.25f, ps.startSize, 4);
        }

        [Fact]
        public void ForSetTextureOffset_ScrollsAfterItsDelayAndStopsWhenDisabled()
        {
            var go = new GameObject("water");
            go.SetActive(false);
            var r = go.AddComponent<MeshRenderer>();
            var scroll = go.AddComponent<ForSetTextureOffset>();
            // The test expects nothing in the first 0.5 s, then a step of 0.5 by 0.62 s, and a
            // second step 0.2 s later that leaves x at 0.
            scroll.deltaTime = 0.5f;
            scroll.time = 0.2f;
            scroll.offset = 0.5f;
            go.SetActive(true);
            Run(0.5f);
            Assert.Equal(Vector2.zero, r.material.GetTextureOffset("_MainTex"));
            Run(0.12f);
            Assert.Equal(0.5f, r.material.GetTextureOffset("_MainTex").x, 3);
            Run(0.2f);
            Assert.Equal(0f, r.material.GetTextureOffset("_MainTex").x, 3);
            // The 0.2 s while disabled would otherwise hold a step, so x staying at 0 shows that
            // scrolling stopped.
            go.SetActive(false);
            Run(0.2f);
            go.SetActive(true);
            Assert.Equal(0f, r.material.GetTextureOffset("_MainTex").x, 3);
        }

        [Fact]
        public void ForSortingOrder_SetsTheRenderersOrderAndLayer()
        {
            var go = new GameObject("fish");
            go.SetActive(false);
            var r = go.AddComponent<MeshRenderer>();
            var s = go.AddComponent<ForSortingOrder>();
            s.order = 7;
            s.layerName = "Fish";
            go.SetActive(true);
            Assert.Equal(7, r.sortingOrder);
            Assert.Equal("Fish", r.sortingLayerName);
        }

        [Fact]
        public void Forcefield_Mobile_RecordsHitsInMeshSpaceAndFadesThem()
        {
            var shield = new GameObject("shield");
            shield.transform.position = new Vector3(1, 0, 0);
            var r = shield.AddComponent<MeshRenderer>();
            shield.AddComponent<MeshFilter>();
            var field = new GameObject("field").AddComponent<Forcefield_Mobile>();
            field.shield = shield;
            EngineHost.RunFrame(0.05f);
            // The hit point is stored in the shield's local space. Before any frame runs, its
            // strength in w still reads 0.
            field.OnHit(new Vector3(1, 2, 0));
            Assert.Equal(0f, r.material.GetVector("_Pos_0").w);
            // Two 0.05 s frames pass before the next hits.
            Run(0.1f, 0.05f);
            field.OnHit(new Vector3(1, 2, 0), 0.8f);
            // A hit at (3, 3, 3) is sent too; the zero _Pos_1 below shows it fills no second slot.
            field.OnHit(new Vector3(3, 3, 3));
            EngineHost.RunFrame(0.05f);
            Vector4 hit = r.material.GetVector("_Pos_0");
            // (1, 2, 0) less the shield's position (1, 0, 0) gives (0, 2, 0). One 0.05 s frame
            // takes 0.05 × 2 = 0.1 of the 0.8 strength, leaving 0.72.
            Assert.Equal(new Vector3(0, 2, 0), (Vector3)hit);
            Assert.Equal(0.8f * (1f - 0.05f * 2f), hit.w, 3);
            Assert.Equal(Vector4.zero, r.material.GetVector("_Pos_1"));
        }

        class Capture : MonoBehaviour { }

        [Fact]
        public void ImageUtil_CapturesARegionToPngAndDecodesBase64Pngs()
        {
            // A GUID in the name keeps concurrent runs from sharing a file.
            string file = Path.Combine(Path.GetTempPath(), "capture-" + Guid.NewGuid() + ".png");
            var host = new GameObject("host").AddComponent<Capture>();
            host.StartCoroutine(ImageUtil.CaptureByRect(new Rect(0, 0, 64.7f, 32), file));
            // The capture waits for a frame before writing, so the file is absent right after the
            // coroutine starts.
            Assert.False(File.Exists(file));
            EngineHost.RunFrame(0.02f);
            Texture2D shot = ImageUtil.Base64StringToTexture2D(Convert.ToBase64String(File.ReadAllBytes(file)));
            File.Delete(file);
            // The 64.7 width comes out as 64 pixels.
            Assert.Equal(64, shot.width);
            Assert.Equal(32, shot.height);
            // Input that is not base64 gives back a texture 4 pixels wide instead of throwing.
            Assert.Equal(4, ImageUtil.Base64StringToTexture2D("not base64").width);
        }

        [Fact]
        public void Navigator_LoadsTheSceneOfTheBuildIndex()
        {
            // Scenes are registered in build order, so Boot is index 0 and Hall is index 1; the
            // frame loads the first.
            EngineHost.RegisterScene("Boot", () => new GameObject("boot"));
            EngineHost.RegisterScene("Hall", () => new GameObject("hall"));
            EngineHost.RunFrame(0.02f);
            new GameObject("nav").AddComponent<Navigator>().NavigateTo(1);
            EngineHost.RunFrame(0.02f);
            Assert.NotNull(GameObject.Find("hall"));
            // The navigator lived in the scene that was replaced, so it is gone.
            Assert.Null(GameObject.Find("nav"));
            Assert.Equal("Hall", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void RendererExtensions_TellsWhetherTheBoundsMeetTheView()
        {
            Camera cam = MainCamera(Vector3.zero);
            var r = new GameObject("fish").AddComponent<MeshRenderer>();
            r.transform.position = new Vector3(0, 0, 10);
            // The camera at the origin looks along +z. A renderer 10 units ahead is seen, one 30
            // units to the side is outside the view, and one 5 units behind is not seen.
            Assert.True(r.IsVisibleFrom(cam));
            r.transform.position = new Vector3(30, 0, 10);
            Assert.False(r.IsVisibleFrom(cam));
            r.transform.position = new Vector3(0, 0, -5);
            Assert.False(r.IsVisibleFrom(cam));
        }

        [Fact]
        public void UniWebViewMessage_ParsesSchemePathAndArguments()
        {
            // Percent escapes are decoded, a repeated key keeps its last value (n = 4), and a pair
            // without '=' is dropped.
            var m = new UniWebViewMessage("uniwebview://pay/?item=gold%20coin&n=3&bad&n=4");
            Assert.Equal("uniwebview", m.scheme);
            Assert.Equal("pay", m.path);
            Assert.Equal("gold coin", m.args["item"]);
            Assert.Equal("4", m.args["n"]);
            Assert.False(m.args.ContainsKey("bad"));
            // a link passed as an argument keeps its scheme's separator
            Assert.Equal("http://host/page", new UniWebViewMessage("uniwebview://open?url=http://host/page").args["url"]);
            // Text with no scheme separator leaves path null.
            Assert.Null(new UniWebViewMessage("no scheme").path);
        }
    }
}
