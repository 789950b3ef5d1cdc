using System;
using UnityEngine;

/// <summary>
/// Called by Http when a string download ends; error is null on success.
/// </summary>
public delegate void DownloadStringCompleted(Exception error, string content);

/// <summary>
/// Called by Http when an image download ends; error is null on success.
/// </summary>
public delegate void DownloadImageCompleted(Exception error, Texture2D image);
