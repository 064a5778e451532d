/*
 * Static helpers shared by the game. The two rank methods are coroutines: they do nothing until
 * started with StartCoroutine, then yield until their request ends, and only then call back or
 * log. DelayCall and PlaySound wrap DOTween and AudioSource for one-off use.
 */
using System;
using System.Collections;
using UnityEngine;
using DG.Tweening;

namespace CalnoFen
{
    public static class Helper
    {
        public static Vector2 ScreenSize()
        {
            return new Vector2(Screen.width, Screen.height);
        }

        public static string GetCountryKey()
        {
            // "cn" when GlobalVar reports China, "en" otherwise.
            return Singleton<GlobalVar>.Instance.IsChina ? "cn" : "en";
        }

        /// <summary>
        /// Hands on the answer's text, or null when the request failed.
        /// </summary>
        public static IEnumerator GetRankInfo(string url, Action<string> callback)
        {
            WWW www = new WWW(url);
            yield return www;
            callback(www.error == null ? www.text : null);
        }

        public static IEnumerator UpLoadRank(string url, int score)
        {
            WWWForm form = new WWWForm();
            // The user id is the device identifier from GameData, sent with the score as form
            // fields.
            form.AddField("user_id", GameData.GetInstance().GetUserId());
            form.AddField("score", score);
            WWW www = new WWW(url, form);
            yield return www;
            // A failed upload is only logged as a warning; nothing is retried or reported back to
            // the caller.
            if (www.error != null)
            {
                Debug.LogWarning("UpLoadRank: " + www.error);
            }
        }

        public static Tween DelayCall(float seconds, TweenCallback callback)
        {
            // The returned tween can be killed to cancel the callback before it runs.
            return DOVirtual.DelayedCall(seconds, callback);
        }

        public static void PlaySound(AudioClip clip)
        {
            // Needs a camera tagged MainCamera; the clip plays at its position.
            AudioSource.PlayClipAtPoint(clip, Camera.main.transform.position);
        }
    }
}
