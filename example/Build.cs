/*
 * Creates GameObjects, components and assets in code, filling in the fields a scene or prefab
 * would store, so a scene builder can lay out a whole scene in a few lines. Every helper returns
 * what it created, which lets calls nest and lets callers assign further fields right away. The UI
 * helpers all go through Go, so each control is a new child object of the given parent, at its
 * local origin.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    // Compact helpers that build objects the way the scene and prefab files would hold them.
    public static class Build
    {
        public static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, int layer = 0, string tag = null)
        {
            var go = new GameObject(name);
            if (parent != null)
            {
                // worldPositionStays is false, so the localPosition set next is measured from the
                // parent: Go("Cannon", gun, 0, 0, 2) lands 2 units ahead of the gun.
                go.transform.SetParent(parent, false);
            }
            go.transform.localPosition = new Vector3(x, y, z);
            go.layer = layer;
            // The tag is assigned only when one is passed; otherwise the new object keeps its
            // default tag.
            if (tag != null)
            {
                go.tag = tag;
            }
            return go;
        }

        public static GameObject Prefab(string name)
        {
            return EngineHost.NewPrefab(name);
        }

        public static GameObject Inactive(GameObject go)
        {
            go.SetActive(false);
            return go;
        }

        public static BoxCollider Box(GameObject go, float sx, float sy, float sz, bool trigger = false, float cy = 0)
        {
            var box = go.AddComponent<BoxCollider>();
            box.size = new Vector3(sx, sy, sz);
            // Only the vertical offset of the box can be moved. With sy = 20 and cy = -10, as for
            // the water, the box spans from 20 below the object's origin up to the origin.
            box.center = new Vector3(0, cy, 0);
            box.isTrigger = trigger;
            return box;
        }

        public static Rigidbody Body(GameObject go, float mass = 1, bool kinematic = false, bool gravity = true)
        {
            var body = go.AddComponent<Rigidbody>();
            body.mass = mass;
            body.isKinematic = kinematic;
            body.useGravity = gravity;
            return body;
        }

        public static MeshRenderer Mesh(GameObject go, Material material)
        {
            var renderer = go.AddComponent<MeshRenderer>();
            renderer.material = material;
            return renderer;
        }

        public static Material Material(string name, Color color)
        {
            var material = new Material(Shader.Find("Standard"));
            material.name = name;
            material.color = color;
            return material;
        }

        public static AudioClip Clip(string name, float seconds)
        {
            // The length is counted in samples at 44100 per second on one channel, so 0.5 seconds
            // gives 22050 samples; the int cast drops any fraction of a sample.
            return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
        }

        public static ParticleSystem Particles(GameObject go, float duration)
        {
            var particles = go.AddComponent<ParticleSystem>();
            // main is a module accessor, and setting its properties writes through to the particle
            // system even though it is held in a local. With loop off, the system plays once for
            // the given duration.
            var main = particles.main;
            main.duration = duration;
            main.loop = false;
            return particles;
        }

        public static Sprite Icon(string name)
        {
            // Loads from a Resources folder under "UI/"; when nothing is found Resources.Load
            // returns null, which leaves the receiving Image without a sprite.
            return Resources.Load<Sprite>("UI/" + name);
        }

        public static int Mask(params string[] layers)
        {
            // Each named layer sets bit 1 << its index in the mask, so a layer at index 8 adds
            // 256.
            return LayerMask.GetMask(layers);
        }

        // UI

        public static Text Label(Transform parent, string name, string text = "")
        {
            var label = Go(name, parent).AddComponent<Text>();
            label.text = text;
            return label;
        }

        public static Image Image(Transform parent, string name, Sprite sprite = null)
        {
            var image = Go(name, parent).AddComponent<Image>();
            image.sprite = sprite;
            return image;
        }

        public static Button Button(Transform parent, string name, UnityAction onClick = null)
        {
            var go = Go(name, parent);
            // The Image is added before the Button on the same object, which gives the button a
            // Graphic that can draw and be hit by UI raycasts.
            go.AddComponent<Image>();
            var button = go.AddComponent<Button>();
            if (onClick != null)
            {
                button.onClick.AddListener(onClick);
            }
            go.AddComponent<AudioUISelectable>();
            return button;
        }

        public static Slider Slider(Transform parent, string name, UnityAction onChanged = null)
        {
            var slider = Go(name, parent).AddComponent<Slider>();
            if (onChanged != null)
            {
                // The slider passes the new float value; the wrapper drops it so a parameterless
                // callback can be used.
                slider.onValueChanged.AddListener(value => onChanged());
            }
            return slider;
        }

        public static Toggle Toggle(Transform parent, string name)
        {
            return Go(name, parent).AddComponent<Toggle>();
        }

        public static Dropdown Dropdown(Transform parent, string name)
        {
            return Go(name, parent).AddComponent<Dropdown>();
        }

        public static T Menu<T>(string name) where T : Menu
        {
            // The menu component goes on a fresh prefab object named after the menu.
            return Prefab(name).AddComponent<T>();
        }
    }
}
