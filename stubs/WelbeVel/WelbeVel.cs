// Stand-in for the publisher's more-games and rate-me panels (WelbeVel): they print that they opened.
using System;

namespace WelbeVel.MoreGames
{
    public class MoreGamesManager
    {
        public static readonly MoreGamesManager Instance = new MoreGamesManager();

        public void Show() => Console.WriteLine("More games panel opened");
    }
}

namespace WelbeVel.Rateme
{
    public class RatemeHandler
    {
        public static readonly RatemeHandler Instance = new RatemeHandler();

        public void SecureShowNow() => Console.WriteLine("Rate me prompt opened");
    }
}
