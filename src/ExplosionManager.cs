/*
 * Pools three explosion prefabs and plays one of them, picked at random, at a given point with a
 * sound. The single shared manager is reached through GetInstance, which reuses the cached one,
 * adopts one already in the scene, or builds a new GameObject. Each of these paths ends with
 * CreateStack having filled the three pools, which Explode needs before it can run.
 */
using UnityEngine;
using Dordevel;

public class ExplosionManager : MonoBehaviour{
    private GOStack<ExplosionController> explosions1;
    private GOStack<ExplosionController> explosions2;
    private GOStack<ExplosionController> explosions3;
    private static ExplosionManager instance = null;

    /// <summary>
    /// This does not set the static cache; GetInstance stores the result.
    /// </summary>
    public static ExplosionManager CreateInstance()
    {
        var go = new GameObject();
        var ex = go.AddComponent<ExplosionManager>();
        go.name = "ExplosionManager";
        ex.CreateStack();
        return ex;
    }

    public static ExplosionManager GetInstance() {
		// A cached instance is reused; otherwise one already in the scene is found, and given its
		// pools if it has none, before a new one is built.
		if (instance == null) {
			instance = FindObjectOfType<ExplosionManager> ();
			if (instance != null && instance.explosions1 == null) {
				instance.CreateStack ();
			}
		}
		if (instance == null) {
			instance = CreateInstance ();
		}
		return instance;
    }

    public void CreateStack()
    {
        // Each pool is built from a prefab loaded from Resources, the number 20 and this manager's
        // GameObject.
        explosions1 = new GOStack<ExplosionController>(
            Resources.Load("Explosions/Explosion1") as GameObject, 20, gameObject);
        explosions2 = new GOStack<ExplosionController>(
            Resources.Load("Explosions/Explosion2") as GameObject, 20, gameObject);
        explosions3 = new GOStack<ExplosionController>(
            Resources.Load("Explosions/Explosion3") as GameObject, 20, gameObject);
    }

    public void Explode(Vector3 where, float size = 1)
    {
        ExplosionController explosion = null;
        // The integer Range excludes its upper bound, so this yields 0, 1 or 2, one case per pool.
        switch (Random.Range(0, 3)) {
            case 0:
                explosion = explosions1.Get();
                break;
            case 1:
                explosion = explosions2.Get();
                break;
            case 2:
                explosion = explosions3.Get();
                break;
        }
        // The sound plays only when a pool hands back an explosion.
        if (explosion != null)
        {
            explosion.Launch(where, size);
            SoundManager.Play("Explosion");
        }
    }
}
