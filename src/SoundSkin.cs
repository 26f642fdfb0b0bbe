/*
 * A skin carrying two audio clip lists, one for general sounds and one for smash sounds, that
 * identifies itself as a SOUND skin.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundSkin : Skin
{
   
    public List<AudioClip> audioClips = new List<AudioClip>();
    public List<AudioClip> smashAudioClips = new List<AudioClip>();

    public override SkinType GetSkinType()
    {
        return SkinType.SOUND;
    }
}
