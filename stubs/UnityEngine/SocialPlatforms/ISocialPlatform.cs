// Stand-in for Unity's ISocialPlatform: what Social hands scores to.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        void ReportScore(long score, string board, Action<bool> callback);
    }
}
