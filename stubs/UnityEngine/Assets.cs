// Stand-in for UnityEngine's asset and simple component types: Texture2D, Sprite, AudioClip, AudioSource, Font, TextAsset, Camera, Canvas, CanvasGroup, Animator (the Unity engine is not here).
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        // Reads the size from a PNG or JPEG header; anything else gives Unity's 8x8 "missing" size.
        internal bool LoadImageSize(byte[] data)
        {
            if (data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                return true;
            }
            if (data != null && data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < data.Length)
                {
                    if (data[i] != 0xFF)
                    {
                        i++;
                        continue;
                    }
                    byte marker = data[i + 1];
                    int len = (data[i + 2] << 8) | data[i + 3];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        height = (data[i + 5] << 8) | data[i + 6];
                        width = (data[i + 7] << 8) | data[i + 8];
                        return true;
                    }
                    i += 2 + len;
                }
            }
            width = 8;
            height = 8;
            return false;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>
        /// The pivot argument is ignored and not stored, unlike Unity, where the sprite keeps its
        /// pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite
            {
                texture = texture,
                rect = rect,
                name = texture != null ? texture.name : ""
            };
        }
    }

    public class AudioClip : Object
    {
    }

    public class TextAsset : Object
    {
        readonly byte[] data;

        internal TextAsset(byte[] bytes)
        {
            data = bytes;
        }

        public string text
        {
            get
            {
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }

        public byte[] bytes
        {
            get { return data; }
        }

        public override string ToString()
        {
            return text;
        }
    }

    public class Font : Object
    {
        public Font(string name)
        {
            this.name = name;
        }
    }

    // No sound here: playing does nothing audible.
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    public class Camera : Behaviour
    {
        // The first enabled camera tagged "MainCamera" on an active object.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.objects.ToArray())
                {
                    if (!go.destroyed && go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        Camera cam = go.GetComponent<Camera>();
                        if (cam != null && cam.enabled)
                        {
                            return cam;
                        }
                    }
                }
                return null;
            }
        }
    }

    // The root canvas's rect is driven by the UI stand-in's CanvasScaler.
    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;

        public float normalizedTime { get; internal set; }

        public bool IsName(string name)
        {
            return stateName != null && stateName == name;
        }
    }

    // No animation clips here: the state is always the unnamed default.
    public class Animator : Behaviour
    {
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo();
        }
    }
}
