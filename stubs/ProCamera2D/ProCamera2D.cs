// Stand-in for ProCamera2D (Com.LuisPedroFonseca.ProCamera2D): a camera that follows the average x of its targets, a printed shake, numeric boundaries.
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2D : MonoBehaviour
    {
        List<Transform> targets = new List<Transform>();

        public void AddCameraTarget(Transform targetTransform, float targetInfluenceH = 1, float targetInfluenceV = 1, float duration = 0, Vector2 targetOffset = default)
        {
            targets.Add(targetTransform);
        }

        public void RemoveAllCameraTargets()
        {
            targets.Clear();
        }

        /// <summary>
        /// Unlike ProCamera2D, the camera jumps to the plain average x of its targets, ignoring y,
        /// smoothing and AddCameraTarget's influence, duration and offset.
        /// </summary>
        void LateUpdate()
        {
            if (targets.Count == 0)
                return;
            float x = 0;
            foreach (Transform target in targets)
                x += target.position.x;
            Vector3 position = transform.position;
            position.x = x / targets.Count;
            transform.position = position;
        }
    }

    public class ProCamera2DShake : MonoBehaviour
    {
        public List<ShakePreset> ShakePresets = new List<ShakePreset>();

        public void Shake(ShakePreset preset)
        {
            Debug.Log("Shake " + preset.name);
        }
    }

    public class ShakePreset : Object
    {
    }

    public class ProCamera2DNumericBoundaries : MonoBehaviour
    {
        public float LeftBoundary;
        public float RightBoundary;
    }
}
