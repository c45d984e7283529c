using UnityEngine;

namespace LethalChaos.EntropySystem.PrefabScripts
{
    /// <summary>
    /// The ChaosMissile prefab's script: each frame the missile turns by a small random warble and
    /// flies forward at its speed.
    /// </summary>
    public class CompanyMissile : MonoBehaviour
    {
        private float missileSpeed;
        private float missileWarble;

        public void setMissileSpeed(float speed)
        {
            missileSpeed = speed;
        }

        public void setMissileWarble(float warble)
        {
            missileWarble = warble;
        }

        private void Update()
        {
            transform.rotation = transform.rotation * Quaternion.Euler(Random.Range(-missileWarble, missileWarble), Random.Range(-missileWarble, missileWarble), 0f);
            transform.position += transform.forward * missileSpeed;
        }
    }
}
