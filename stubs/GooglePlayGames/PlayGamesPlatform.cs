// Stand-in for the Google Play Games plugin's PlayGamesPlatform: Activate prints and returns the platform.
using System;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private static PlayGamesPlatform instance;

        private PlayGamesPlatform()
        {
        }

        public static PlayGamesPlatform Activate()
        {
            if (instance == null)
                instance = new PlayGamesPlatform();
            Console.WriteLine("[play-games] activated");
            return instance;
        }
    }
}
