/*
 * Declares a delegate that takes an ID, a progress value and a callback receiving a boolean
 * result.
 */
using System;

namespace GooglePlayGames
{
    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
