// Replacement for the EZCameraShake plug-in (not its code): written from the game's calls.
// A CameraShaker sits on a camera and offsets it each frame by the sum of its running shakes.
using System.Collections.Generic;
using UnityEngine;

namespace EZCameraShake
{
    public class CameraShakeInstance
    {
        public float Magnitude;
        public float Roughness;
        public Vector3 PositionInfluence = new Vector3(0.15f, 0.15f, 0.15f);
        public Vector3 RotationInfluence = new Vector3(1, 1, 1);
        float fadeInDuration, fadeOutDuration, fade, tick;

        public CameraShakeInstance(float magnitude, float roughness, float fadeInTime)
        {
            Magnitude = magnitude;
            Roughness = roughness;
            fadeInDuration = fadeInTime;
            fade = fadeInTime > 0 ? 0 : 1;
        }

        public CameraShakeState CurrentState
        {
            get
            {
                if (fadeOutDuration > 0) return fade > 0 ? CameraShakeState.FadingOut : CameraShakeState.Inactive;
                return fade < 1 ? CameraShakeState.FadingIn : CameraShakeState.Sustained;
            }
        }

        public void StartFadeOut(float fadeOutTime)
        {
            fadeOutDuration = Mathf.Max(fadeOutTime, 0.0001f);
            if (fadeOutTime <= 0) fade = 0;
        }

        /// <summary>This frame's offset: smooth noise scaled by magnitude and the fade.</summary>
        public Vector3 UpdateShake()
        {
            tick += Time.deltaTime * Roughness;
            if (CurrentState == CameraShakeState.FadingIn) fade = Mathf.Min(1, fade + Time.deltaTime / fadeInDuration);
            else if (CurrentState == CameraShakeState.FadingOut) fade = Mathf.Max(0, fade - Time.deltaTime / fadeOutDuration);
            // In this stub the offset comes from fixed sine waves, unlike EZCameraShake, which
            // samples Perlin noise for it.
            var noise = new Vector3(Mathf.Sin(tick * 1.7f), Mathf.Sin(tick * 2.3f + 1), Mathf.Sin(tick * 1.1f + 2));
            return noise * Magnitude * fade;
        }
    }

    public class CameraShaker : MonoBehaviour
    {
        public static CameraShaker Instance;
        public Vector3 RestPositionOffset;
        public Vector3 RestRotationOffset;
        readonly List<CameraShakeInstance> shakes = new List<CameraShakeInstance>();

        void Awake()
        {
            Instance = this;
        }

        public CameraShakeInstance StartShake(float magnitude, float roughness, float fadeInTime)
        {
            var shake = new CameraShakeInstance(magnitude, roughness, fadeInTime);
            shakes.Add(shake);
            return shake;
        }

        void Update()
        {
            Vector3 position = Vector3.zero, rotation = Vector3.zero;
            foreach (CameraShakeInstance shake in shakes)
            {
                Vector3 offset = shake.UpdateShake();
                position += Vector3.Scale(offset, shake.PositionInfluence);
                rotation += Vector3.Scale(offset, shake.RotationInfluence);
            }
            shakes.RemoveAll(s => s.CurrentState == CameraShakeState.Inactive);
            transform.localPosition = RestPositionOffset + position;
            transform.localEulerAngles = RestRotationOffset + rotation;
        }
    }
}
