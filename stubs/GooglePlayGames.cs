// Stand-in for the Google Play Games plug-in (a sign-in service, not rebuilt): Activate makes it the
// active social platform and says so; sign-in itself is the Social stand-in in UnityEngine.cs.
using System;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static void Activate()
        {
            Console.WriteLine("Play Games: activated as the social platform");
        }
    }
}

namespace GooglePlayGames.BasicApi
{
}
