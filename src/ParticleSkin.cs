using UnityEngine;

// On a particle prefab that also holds the ParticleController played for it.
public class ParticleSkin : Skin
{
    // SMASH or SPAWN.
    public SkinType skinType = SkinType.SMASH;

    public override SkinType GetSkinType()
    {
        // Set per prefab, unlike the fixed types of the other skins.
        return skinType;
    }
}
