using System.Collections.Generic;
using LuaFramework;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class WidgetTests
    {
        private static GameObject Child(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        /// <summary>
        /// The first point is Began, the last Ended and any in between Moved, all at y = 100, with
        /// one 0.02 s frame per point; with two points there is no Moved.
        /// </summary>
        private static void Swipe(params float[] xs)
        {
            for (int i = 0; i < xs.Length; i++)
            {
                Input.SetTouch(0, i == 0 ? TouchPhase.Began : i == xs.Length - 1 ? TouchPhase.Ended : TouchPhase.Moved, new Vector2(xs[i], 100));
                Engine.Step(0.02f);
            }
        }

        [Fact]
        public void Sliper_raises_left_or_right_on_a_one_finger_swipe_only()
        {
            TestEnv.Reset();
            Sliper sliper = new GameObject("Pages").AddComponent<Sliper>();
            List<string> got = new List<string>();
            sliper.onSlipLeft = () => got.Add("left");
            sliper.onSlipRight = () => got.Add("right");
            // One frame first, so the component has run its first frame before any touches arrive.
            Engine.Step(0.02f);

            // Moving from 300 to 100 raises left and moving from 100 to 400 raises right; a touch
            // that ends where it began, with or without a move between, raises nothing.
            Swipe(300, 200, 100);
            Swipe(100, 250, 400);
            Swipe(100, 100);
            Swipe(100, 150, 100);
            Assert.Equal(new[] { "left", "right" }, got);

            // The first finger ends in the same frame that a second finger begins, so with two
            // touches down no swipe is raised and the count stays at 2.
            Input.SetTouch(0, TouchPhase.Began, new Vector2(300, 100));
            Engine.Step(0.02f);
            Input.SetTouch(0, TouchPhase.Moved, new Vector2(200, 100));
            Engine.Step(0.02f);
            Input.SetTouch(0, TouchPhase.Ended, new Vector2(100, 100));
            Input.SetTouch(1, TouchPhase.Began, new Vector2(50, 50));
            Engine.Step(0.02f);
            Assert.Equal(2, got.Count);
        }

        [Fact]
        public void MyButton_clicks_on_a_quick_press_not_a_long_one_and_doubles_on_even_counts()
        {
            TestEnv.Reset();
            GameObject go = new GameObject("Start");
            Child(go, "Text").AddComponent<Text>().text = "Go";
            MyButton button = go.AddComponent<MyButton>();
            button.soundType = ButtonClickSoundType.Strong;
            List<string> got = new List<string>();
            button.OnClick = g => got.Add("click " + g.name);
            button.onDoubleClick = g => got.Add("double");
            button.onPress = down => got.Add("press " + down);
            // Catches the sound event the button raises on a click, through the game's event
            // table.
            EventDispatcher.AddEventListener<ButtonClickSoundType>("Click_Button", t => got.Add("sound " + t));
            Assert.Equal("Go", button.label.text);

            // A one-count click gives press down, click, sound, then press up.
            EventSystem.Click(go, 1);
            Assert.Equal(new[] { "press True", "click Start", "sound Strong", "press False" }, got);

            got.Clear();
            // A click with count 2 gives the same sequence followed by the double-click delegate.
            EventSystem.Click(go, 2);
            Assert.Equal(new[] { "press True", "click Start", "sound Strong", "press False", "double" }, got);

            got.Clear();
            PointerEventData data = new PointerEventData(null);
            // Down and up are called directly with 350 ms between them, a press held long enough
            // that only the two press events are raised and no click.
            button.OnPointerDown(data);
            System.Threading.Thread.Sleep(350);
            button.OnPointerUp(data);
            Assert.Equal(new[] { "press True", "press False" }, got);

            got.Clear();
            // With interactable off, a click must not reach OnClick.
            button.interactable = false;
            EventSystem.Click(go, 1);
            Assert.DoesNotContain("click Start", got);
        }

        [Fact]
        public void MyButton_reports_begin_drag_and_end_drag_deltas()
        {
            TestEnv.Reset();
            MyButton button = new GameObject("Map").AddComponent<MyButton>();
            List<string> got = new List<string>();
            button.onBeginDrag = d => got.Add("begin " + d.x);
            button.onDrag = d => got.Add("drag " + d.x);
            button.onEndDrag = d => got.Add("end " + d.x);

            // Drag steps of 5 and then 7: begin reports 0, each drag reports its own value, and
            // end repeats the last value, 7.
            EventSystem.Drag(button.gameObject, new[] { new Vector2(5, 0), new Vector2(7, 0) });
            Assert.Equal(new[] { "begin 0", "drag 5", "drag 7", "end 7" }, got);
        }

        [Fact]
        public void EndDrag_FocusInputField_and_Clicker_raise_their_delegates()
        {
            TestEnv.Reset();
            List<string> got = new List<string>();
            EndDrag endDrag = new GameObject("List").AddComponent<EndDrag>();
            endDrag.endDrag = () => got.Add("end drag");
            FocusInputField field = new GameObject("Name").AddComponent<FocusInputField>();
            field.onDeselect = e => got.Add("deselect " + e.selectedObject.name);
            Clicker clicker = new GameObject("Bg").AddComponent<Clicker>();
            clicker.OnClick = () => got.Add("click");

            // A single drag step is enough for EndDrag to raise endDrag.
            EventSystem.Drag(endDrag.gameObject, new[] { new Vector2(0, 10) });
            EventSystem.Deselect(field.gameObject);
            EventSystem.Click(clicker.gameObject, 1);
            Assert.Equal(new[] { "end drag", "deselect Name", "click" }, got);
        }

        [Fact]
        public void UIAnimation_cycles_its_sprites_at_its_frame_rate_until_stopped()
        {
            TestEnv.Reset();
            GameObject go = new GameObject("Loading");
            Image image = go.AddComponent<Image>();
            UIAnimation anim = go.AddComponent<UIAnimation>();
            Sprite a = new Sprite(), b = new Sprite(), c = new Sprite();
            anim.sources = new[] { a, b, c };
            // At 5 frames per second a sprite is due every 0.2 s, so 0.12 s frames change it on
            // every second frame. Frame 1 still has no sprite, frame 2 shows b, frame 4 c, frame 6
            // wraps to a, and frame 8 shows b.
            anim.Fps = 5;

            List<Sprite> shown = new List<Sprite>();
            for (int i = 0; i < 8; i++)
            {
                Engine.Step(0.12f);
                shown.Add(image.overrideSprite);
            }
            Assert.Equal(new[] { null, b, b, c, c, a, a, b }, shown);

            // After Stop, four more frames, about 0.48 s, leave the last sprite shown.
            anim.Stop();
            TestEnv.Frames(4, 0.12f);
            Assert.Same(b, image.overrideSprite);
        }

        [Fact]
        public void EffectUV_scrolls_the_material_offset_and_wraps_past_ten()
        {
            TestEnv.Reset();
            GameObject go = new GameObject("Water");
            Material material = new Material(Shader.Find("Unlit/Texture"));
            material.mainTexture = new Texture2D(8, 8);
            go.AddComponent<MeshRenderer>().sharedMaterial = material;
            EffectUV uv = go.AddComponent<EffectUV>();
            // Offset per second is (4, -3). After 1 s it is (4, -3); after two more it would be
            // (12, -9), and x wraps from 12 to 2. One more second gives (6, -12), and y wraps to
            // -2.
            uv.scrollSpeedX = 4;
            uv.scrollSpeedY = -3;

            Engine.Step(1f);
            Assert.Equal(new Vector2(4, -3), material.mainTextureOffset);
            TestEnv.Frames(2, 1f);
            Assert.Equal(new Vector2(2, -9), material.mainTextureOffset);
            Engine.Step(1f);
            Assert.Equal(new Vector2(6, -2), material.mainTextureOffset);

            // Disabling the component puts the offset back to zero.
            uv.enabled = false;
            Assert.Equal(Vector2.zero, material.mainTextureOffset);

            GameObject bare = new GameObject("NoTexture");
            // A material without a main texture leaves the component disabled as soon as it is
            // added.
            bare.AddComponent<MeshRenderer>().sharedMaterial = new Material(null);
            Assert.False(bare.AddComponent<EffectUV>().enabled);
        }

        [Fact]
        public void HUDComponent_follows_the_main_camera_once_it_exists()
        {
            TestEnv.Reset();
            GameObject hud = new GameObject("HUDCamera");
            Camera hudCamera = hud.AddComponent<Camera>();
            hud.AddComponent<HUDComponent>();
            // One frame with no main camera, so the HUD camera must keep looking for one in later
            // frames.
            Engine.Step(0.02f);

            GameObject main = new GameObject("MainCamera");
            Camera mainCamera = main.AddComponent<Camera>();
            mainCamera.orthographicSize = 7;
            main.transform.position = new Vector3(3, 4, -10);
            // Once the main camera exists, the HUD camera copies its orthographic size and
            // position each frame, as the second move below shows.
            Engine.Step(0.02f);
            Assert.Equal(7f, hudCamera.orthographicSize);
            Assert.Equal(new Vector3(3, 4, -10), hud.transform.position);

            main.transform.position = new Vector3(-1, 2, -10);
            mainCamera.orthographicSize = 3;
            Engine.Step(0.02f);
            Assert.Equal(3f, hudCamera.orthographicSize);
            Assert.Equal(new Vector3(-1, 2, -10), hud.transform.position);
        }

        [Fact]
        public void A_prefab_copy_of_the_HUD_camera_follows_the_main_camera_too()
        {
            TestEnv.Reset();
            // The prefab is built while BuildingAssets is set, and only its Instantiate copy takes
            // part in the scene; the copy still follows the main camera.
            Engine.BuildingAssets = true;
            GameObject prefab = new GameObject("HUDCamera", typeof(Camera), typeof(HUDComponent));
            Engine.BuildingAssets = false;
            GameObject hud = Object.Instantiate(prefab);
            GameObject main = new GameObject("MainCamera", typeof(Camera));
            main.transform.position = new Vector3(1.4f, 0, -10);
            Engine.Step(0.02f);
            Assert.Equal(new Vector3(1.4f, 0, -10), hud.transform.position);
        }

        [Fact]
        public void ShaderUtil_sets_its_shader_on_the_shared_material()
        {
            TestEnv.Reset();
            GameObject go = new GameObject("Ground");
            // The object is inactive when the shader is assigned, so the shader is applied when
            // the object is activated, on the shared material itself.
            go.SetActive(false);
            Material material = new Material(Shader.Find("Standard"));
            go.AddComponent<MeshRenderer>().sharedMaterial = material;
            Shader gray = Shader.Find("Custom/Gray");
            go.AddComponent<ShaderUtil>().shader = gray;

            go.SetActive(true);
            Assert.Same(gray, material.shader);
        }

        [Fact]
        public void SoundUtils_raises_the_click_sound_when_its_toggle_turns_off()
        {
            TestEnv.Reset();
            GameObject go = new GameObject("Music");
            go.AddComponent<Toggle>();
            go.AddComponent<SoundUtils>().soundType = ButtonClickSoundType.Strong;
            // One frame first so SoundUtils is hooked to the toggle before clicks. The first click
            // raises no sound; the second, which turns the toggle off, raises the configured type.
            Engine.Step(0.02f);
            List<ButtonClickSoundType> sounds = new List<ButtonClickSoundType>();
            EventDispatcher.AddEventListener<ButtonClickSoundType>("Click_Button", sounds.Add);

            EventSystem.Click(go, 1);
            Assert.Empty(sounds);
            EventSystem.Click(go, 1);
            Assert.Equal(new[] { ButtonClickSoundType.Strong }, sounds);
        }

        [Fact]
        public void Extensions_move_one_axis_set_clip_speed_and_pick_toggles()
        {
            TestEnv.Reset();
            GameObject go = new GameObject("Unit");
            go.transform.position = new Vector3(1, 2, 3);
            // Each setter changes one axis and keeps the other two.
            go.transform.SetPositionX(5);
            go.transform.SetPositionY(6);
            go.transform.SetPositionZ(7);
            Assert.Equal(new Vector3(5, 6, 7), go.transform.position);
            Assert.Equal(6f, go.transform.GetPositionY());

            Animation anim = go.AddComponent<Animation>();
            anim.clip = new AnimationClip { name = "walk" };
            // SetSpeed sets the speed on the state of the animation's clip, found here by its
            // name, walk.
            anim.SetSpeed(2f);
            Assert.Equal(2f, anim["walk"].speed);

            ToggleGroup group = new GameObject("Tabs").AddComponent<ToggleGroup>();
            Toggle[] tabs = new Toggle[3];
            for (int i = 0; i < tabs.Length; i++)
            {
                tabs[i] = Child(group.gameObject, "Tab" + i).AddComponent<Toggle>();
                tabs[i].group = group;
            }
            // No toggle in the group is on, so GetActiveToggle gives null.
            Assert.Null(group.GetActiveToggle());
            tabs[0].isOn = true;
            // Turning tab 2 on through the group also turns tab 0 off.
            group.SetActiveToggle(2);
            Assert.Same(tabs[2], group.GetActiveToggle());
            Assert.False(tabs[0].isOn);
        }

        [Fact]
        public void UIUtils_finds_by_path_and_adds_a_child_clone_at_the_layer_depth()
        {
            TestEnv.Reset();
            GameObject root = new GameObject("Panel");
            root.layer = 5;
            GameObject icon = Child(Child(root, "List"), "Icon");
            // Find follows a slash-separated path from the root and gives null when any part of
            // the path is missing.
            Assert.Same(icon, UIUtils.Find(root, "List/Icon"));
            Assert.Null(UIUtils.Find(root, "List/None"));

            GameObject prefab = new GameObject("Cell");
            prefab.transform.localScale = new Vector3(2, 2, 2);
            // The clone is parented to root at local (0, 0, depth), its scale is reset to one even
            // though the prefab has scale 2, and it takes the parent's layer, 5.
            GameObject cell = UIUtils.AddChild(root, prefab, 3f);
            Assert.Same(root.transform, cell.transform.parent);
            Assert.Equal(new Vector3(0, 0, 3), cell.transform.localPosition);
            Assert.Equal(Vector3.one, cell.transform.localScale);
            Assert.Equal(5, cell.layer);
        }

        /// <summary>
        /// Exposes ItemView's protected lookups so the test can call them.
        /// </summary>
        private class Slot : ItemView
        {
            public Transform Get(string name) { return FindTransform(name); }
            public Text Label(string name) { return FindComponent<Text>(name); }
        }

        [Fact]
        public void ItemView_looks_up_descendants_by_name_and_keeps_z()
        {
            TestEnv.Reset();
            GameObject root = new GameObject("Slot");
            // Count sits two levels down, under Frame, so the lookup by name searches all
            // descendants, not only direct children.
            Text count = Child(Child(root, "Frame"), "Count").AddComponent<Text>();
            Slot slot = new Slot();
            slot.Init(root.transform);
            Assert.Same(count, slot.Label("Count"));
            Assert.Null(slot.Get("Missing"));

            root.transform.localPosition = new Vector3(0, 0, 4);
            // Sets only x and y, so the earlier z of 4 is kept.
            slot.SetLocalPos(1, 2);
            Assert.Equal(new Vector3(1, 2, 4), root.transform.localPosition);
            slot.SetActive(false);
            Assert.False(root.activeSelf);
        }

        /// <summary>
        /// Its Init looks up objects by name and stores a language id and reads it back, keeping
        /// the results in fields for the test.
        /// </summary>
        private class LookupView : BaseView<LookupView>
        {
            public static Transform Layer;
            public Transform icon;
            public Text title;
            public int titleId;
            public int otherId;

            public override Transform layer { get { return Layer; } }

            /// <summary>
            /// Calls the load callback directly with a prefab, with no asset loading and no frames
            /// stepped.
            /// </summary>
            public void Loaded(GameObject prefab) { LoadViewCallback(prefab); }

            protected override void Init()
            {
                icon = FindTransform("Icon");
                title = FindComponent<Text>("Title");
                SetLanguageId("Title", 1201);
                titleId = GetLanguageId(title);
                // Icon has no language id set, so the test expects 0.
                otherId = GetLanguageId("Icon");
            }
        }

        [Fact]
        public void BaseView_looks_up_its_objects_by_name_and_keeps_language_ids()
        {
            TestEnv.Reset();
            LookupView.Layer = new GameObject("PopLayer").transform;
            GameObject prefab = new GameObject("LookupView", typeof(RectTransform));
            Child(Child(prefab, "Bg"), "Icon");
            Child(prefab, "Title").AddComponent<Text>();

            LookupView view = new LookupView();
            // The assertions check the view's instance, which is under Layer, not the prefab
            // passed in.
            view.Loaded(prefab);
            Assert.Same(view.transform.Find("Bg/Icon"), view.icon);
            Assert.Same(view.transform.Find("Title").GetComponent<Text>(), view.title);
            Assert.Equal(1201, view.titleId);
            // Title keeps the id 1201 set in Init, and Icon, which has none, reads 0.
            Assert.Equal(0, view.otherId);
        }

        [Fact]
        public void LuaComponent_forwards_start_update_and_mouse_messages_to_Lua()
        {
            // Hook puts a Lua callback on every message. Seen returns the callback names in order,
            // the last object passed, the summed frame time and the last position given to the
            // over callback.
            LuaManager lua = MoveTests.StartLua(@"
                function Hook(c)
                    seen, dt = {}, 0
                    local function on(name) return function(go) seen[#seen + 1] = name last = go end end
                    c:SetCBAwake(on('awake'))
                    c:SetCBStart(on('start'))
                    c:SetCBUpdate(function(d) dt = dt + d end)
                    c:SetCBOnMouseEnter(on('enter'))
                    c:SetCBOnMouseOver(function(go, pos) seen[#seen + 1] = 'over' overPos = pos end)
                    c:SetCBOnMouseDown(on('down'))
                    c:SetCBOnMouseDrag(on('drag'))
                    c:SetCBOnMouseUp(on('up'))
                    c:SetCBOnMouseExit(on('exit'))
                end
                function Seen() return table.concat(seen, ' '), last, dt, overPos end");
            GameObject cam = new GameObject("MainCamera");
            cam.tag = "MainCamera";
            Camera camera = cam.AddComponent<Camera>();
            cam.transform.position = new Vector3(0, 0, -10);
            GameObject tower = new GameObject("Tower");
            tower.transform.position = new Vector3(2, 1, 0);
            tower.AddComponent<BoxCollider2D>();
            // The tower is inactive while the component is added and hooked, so the awake callback
            // is already set when SetActive(true) makes the component wake.
            tower.SetActive(false);
            lua.CallFunction("Hook", tower.AddComponent<LuaComponent>());
            tower.SetActive(true);

            // The tower's screen point is where the mouse stands for enter, over, down, up and
            // exit; the +10 pixel move while held still hits the collider, which gives over then
            // drag.
            Vector3 at = camera.WorldToScreenPoint(tower.transform.position);
            Vector3 away = new Vector3(5, 5, 0);
            // Each Step is one frame: away then start, at gives enter and over, pressed gives over
            // and down, moved gives over and drag, released gives over and up, away again gives
            // exit.
            Input.SetMouse(away, null);
            Engine.Step(0.02f);
            Input.SetMouse(at, null);
            Engine.Step(0.02f);
            Input.SetMouse(at, true);
            Engine.Step(0.02f);
            Input.SetMouse(at + new Vector3(10, 0, 0), null);
            Engine.Step(0.02f);
            Input.SetMouse(at, false);
            Engine.Step(0.02f);
            Input.SetMouse(away, null);
            Engine.Step(0.02f);

            object[] r = lua.CallFunction("Seen");
            Assert.Equal("awake start enter over over down over drag over up exit", r[0]);
            Assert.Same(tower, r[1]);
            // Six frames of 0.02 s give an update total of 0.12.
            Assert.Equal(0.12, (double)r[2], 4);
            // The last over came with the mouse at the tower's screen point, and it reports the
            // tower's x and y with the camera's z of -10.
            Assert.Equal(new Vector3(2, 1, -10), r[3]);
        }
    }
}
