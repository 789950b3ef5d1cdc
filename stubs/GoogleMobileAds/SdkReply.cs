// Shared by the ad and store SDK stand-ins: delivers an SDK's answer on a later frame, as a network reply would arrive.
using System;
using System.Collections.Generic;
using UnityEngine;

internal static class SdkReply
{
    private static readonly List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();

    static SdkReply()
    {
        Engine.FrameUpdate += OnFrame;
        Engine.Resetting += pending.Clear;
    }

    /// <summary>
    /// Runs the answer during the first frame after the current one.
    /// </summary>
    public static void Later(Action answer)
    {
        pending.Add(new KeyValuePair<int, Action>(Time.frameCount, answer));
    }

    private static void OnFrame(float scaledDelta, float unscaledDelta)
    {
        for (int i = 0; i < pending.Count; i++)
        {
            if (pending[i].Key < Time.frameCount)
            {
                Action answer = pending[i].Value;
                pending.RemoveAt(i);
                i--;
                answer();
            }
        }
    }
}
