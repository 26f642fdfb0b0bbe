using UnityEngine;

public class ParticleController : MonoBehaviour
{
    // A one-off copy (Play(false)) destroys itself this many seconds after it started.
    public float destroyDelay = 3f;

    public void Play()
    {
        Play(true);
    }

    // keep: the object stays to be played again (scene effects, previews); false: a copy made for one effect
    // (blocks instantiate one each time), removed once it has played.
    public void Play(bool keep)
    {
        gameObject.SetActive(true);

        foreach (ParticleSystem particleSystem in GetComponentsInChildren<ParticleSystem>())
        {
            particleSystem.Clear();
            particleSystem.Play();
        }

        if (!keep)
        {
            LeanTween.delayedCall(gameObject, destroyDelay, () =>
            {
                if (this != null)
                {
                    Destroy(gameObject);
                }
            });
        }
    }
}
