/*
 * Builds static object pools for enemies and visual effects from the prefabs in a Resources
 * folder, one pool per prefab, named after that prefab. Each static class fills its array on first
 * use, so the first access loads every prefab in its folder. Each pool gets a factory that
 * instantiates and initializes one copy, and a reset callback that deactivates it. Callers find
 * enemy pools by a name fragment.
 */
using System.Collections.Generic;
using Smooth.Pools;
using UnityEngine;

public class Pools : MonoBehaviour
{
    public static class Enemies
    {
        const float BaseScale = 1.3f;
        const float RandomScale = 0.05f;
        /// <summary>
        /// Declared above EnemyPools because static initializers run in text order and LoadEnemies
        /// reads this size; it is 8 on low-memory devices and 15 otherwise.
        /// </summary>
        static readonly int DefaultPoolSize = Singleton<GraphicsOptimizer>.GetInstance().hasLowMemory ? 8 : 15;

        public static readonly Pool<GameObject>[] EnemyPools = LoadEnemies("New2_Fat_Light");

        static Pool<GameObject>[] LoadEnemies(string path)
        {
            List<Pool<GameObject>> pools = new List<Pool<GameObject>>();
            Object[] prefabs = Resources.LoadAll(path);
            for (int i = 0; i < prefabs.Length; i++)
            {
                GameObject prefab = prefabs[i] as GameObject;
                // The lambda captures the per-iteration prefab, so each pool clones its own
                // prefab.
                pools.Add(new Pool<GameObject>(() => { return CreateEnemy(prefab); }, ResetEnemy, DefaultPoolSize, prefab.name));
            }
            return pools.ToArray();
        }

        public static GameObject CreateEnemy(GameObject prefab)
        {
            GameObject enemy = Object.Instantiate(prefab);
            // Kept across scene loads, so pooled enemies outlive the scene that spawned them.
            DontDestroyOnLoad(enemy);
            // Adds a random value in -0.05..0.05 to 1.3, so each enemy ends up between 1.25 and
            // 1.35 times its prefab scale.
            enemy.transform.localScale = enemy.transform.localScale * (BaseScale + UnityEngine.Random.Range(-RandomScale, RandomScale));
            AudioPlayer player = enemy.GetComponent<AudioPlayer>();
            player.Init();
            CharacterShadows shadow = enemy.GetComponent<CharacterShadows>();
            shadow.Init();
            // Requires at least one RadarMark, active or not, in the hierarchy; the material of
            // the first one is fetched.
            enemy.GetComponentsInChildren<RadarMark>(true)[0].GetMaterial();

            Zombie_Damager[] damagers = enemy.GetComponentsInChildren<Zombie_Damager>(true);
            for (int i = 0; i < damagers.Length; i++)
            {
                damagers[i].Init();
            }
            enemy.GetComponent<AI_Agent_Enemy>().Init();
            return enemy;
        }

        public static void ResetEnemy(GameObject enemy)
        {
            enemy.SetActive(false);
        }

        /// <summary>
        /// Matches by substring, so one name can return several pools; it returns an empty list
        /// when nothing matches.
        /// </summary>
        public static List<Pool<GameObject>> GetEnemyPoolByName(string name)
        {
            List<Pool<GameObject>> pools = new List<Pool<GameObject>>();
            for (int i = 0; i < EnemyPools.Length; i++)
            {
                if (EnemyPools[i].name.Contains(name))
                {
                    pools.Add(EnemyPools[i]);
                }
            }
            return pools;
        }
    }

    public static class Effects
    {
        public static readonly Pool<GameObject>[] EffectPools = LoadEffects("Effects");

        static Pool<GameObject>[] LoadEffects(string path)
        {
            List<Pool<GameObject>> pools = new List<Pool<GameObject>>();
            Object[] prefabs = Resources.LoadAll(path);
            for (int i = 0; i < prefabs.Length; i++)
            {
                GameObject prefab = prefabs[i] as GameObject;
                // The name parts after underscores set the pool: a name such as Blood_10_1.5 gives
                // 10 instances at scale 1.5. The scale is parsed with the invariant culture, so
                // the dot is the decimal separator.
                int instances = System.Convert.ToInt32(prefab.name.Split(new char[] { '_' })[1]);
                float scale = System.Convert.ToSingle(prefab.name.Split(new char[] { '_' })[2], System.Globalization.CultureInfo.InvariantCulture);
                pools.Add(new Pool<GameObject>(() => { return CreateEffect(prefab, scale); }, ResetEffect, instances, prefab.name));
            }
            return pools.ToArray();
        }

        public static GameObject CreateEffect(GameObject prefab, float scale)
        {
            GameObject VFX = Object.Instantiate(prefab);
            VFX.SetActive(false);
            VFX.transform.SetParent(EffectManager.GetInstance().transform);
            ParticleSystem ps = VFX.GetComponent<ParticleSystem>();
            if (ps != null)
            {
                // Particle prefabs are resized through start size on the root and its direct
                // children only.
                ps.startSize *= scale;
                foreach (Transform t in VFX.transform)
                {
                    ps = t.gameObject.GetComponent<ParticleSystem>();
                    if (ps)
                    {
                        ps.startSize *= scale;
                    }
                }
            }
            else
            {
                // Non-particle prefabs get a uniform transform scale instead.
                VFX.transform.localScale = new Vector3(scale, scale, scale);
            }
            return VFX;
        }

        public static void ResetEffect(GameObject effect)
        {
            effect.SetActive(false);
            // Re-parenting on return brings back effects that callers attached elsewhere.
            effect.transform.SetParent(EffectManager.GetInstance().transform);
        }
    }

}
