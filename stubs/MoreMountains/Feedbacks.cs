// Stand-in for Feel's feedback players (MoreMountains.Feedbacks). Plain: a player holds its list of feedbacks and their settings; playing shows nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MoreMountains.Feedbacks
{
    [Serializable]
    public abstract class MMF_Feedback
    {
        public bool Active = true;
    }

    [Serializable]
    public class MMCameraShakeProperties
    {
        public float Duration = 0.2f;
        public float Amplitude = 2f;
        public float Frequency = 40f;
    }

    [Serializable]
    public class MMF_CameraShake : MMF_Feedback
    {
        public MMCameraShakeProperties CameraShakeProperties = new MMCameraShakeProperties();
    }

    [Serializable]
    public class MMF_Looper : MMF_Feedback { }

    public class MMF_Player : MonoBehaviour
    {
        public List<MMF_Feedback> FeedbacksList = new List<MMF_Feedback>();

        public T GetFeedbackOfType<T>() where T : MMF_Feedback
        {
            foreach (MMF_Feedback f in FeedbacksList) if (f is T t) return t;
            return null;
        }

        /// <summary>
        /// Both bodies are empty here, unlike Feel, where these play or stop the player's
        /// feedbacks.
        /// </summary>
        public void PlayFeedbacks() { }
        public void StopFeedbacks() { }
    }
}
