// Stand-in for the game server: the in-memory records it keeps (users, orders, games, messages, payouts).
using System;
using System.Collections.Generic;
using System.Globalization;
using ChessDotNet;

namespace Server
{
    public class User
    {
        public int Id;
        public string Username, Password = "", Email = "", Uid;
        public string Avatar = GameServer.Blank, Name = "", Surname = "", About = "", Birthday = "";
        public int Male = 1, CountryId, Gold = 1000, Diamonds = 300, Rating = 1200, Xp, RepPlus, RepVotes, Wins, Loses, Draws;
        public DateTime VipUntil, LastBonus, LastSeen = DateTime.Now;
        public Conn Conn;
        public Game Game;
        public Dictionary<string, string> Options = new Dictionary<string, string>();
        public HashSet<int> Friends = new HashSet<int>();
        public Dictionary<int, int> Missions = new Dictionary<int, int>();
        public HashSet<int> SeenMissions = new HashSet<int>();
        public int MissionWeek;
        public List<CashOrder> Cash = new List<CashOrder>();

        public bool Online => Conn != null;
        public bool Vip => VipUntil > DateTime.Now;
        public int Level => 1 + Xp / 100;
        public int Reputation => RepVotes == 0 ? 100 : RepPlus * 100 / RepVotes;

        public int Age
        {
            get
            {
                DateTime b;
                if (!DateTime.TryParseExact(Birthday, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out b))
                {
                    return 0;
                }
                int age = DateTime.Today.Year - b.Year;
                return b.Date > DateTime.Today.AddYears(-age) ? age - 1 : age;
            }
        }
    }

    /// <summary>An order waiting for an opponent; its id is the creator's user id.</summary>
    public class Order
    {
        public User Owner, Target, Joiner;
        public int Type, Bet, BetType, MinTime, MaxTime, MinRating, MaxRating;
        public HashSet<int> Accepted = new HashSet<int>();
        public int Id => Owner.Id;
        public bool Blocked => Joiner != null;
    }

    public class Game
    {
        public int Id, Bet, BetType, Minutes, Winner, Status;
        public User White, Black;
        public ChessGame Chess = new ChessGame();
        public List<int[]> Moves = new List<int[]>();
        public double[] Rest = new double[2]; // ms left, [white, black]
        public DateTime TurnStart = DateTime.UtcNow, Created = DateTime.Now;
        public bool Finished, MarksReady;
        public List<Conn> Watchers = new List<Conn>();
        public Dictionary<string, int> Offers = new Dictionary<string, int>();
        public Dictionary<int, int[]> Info = new Dictionary<int, int[]>(); // user -> d_rating, bet, winner_bonus, d_xp
        public Dictionary<int, int[]> Marks = new Dictionary<int, int[]>();
        public HashSet<int> Voted = new HashSet<int>();

        public int Turn => Chess.WhoseTurn == Player.White ? 1 : 2;
        public User[] Players => new[] { White, Black };
        public bool Has(User u) => u == White || u == Black;
        public User Other(User u) => u == White ? Black : White;
        public User Side(int side) => side == 1 ? White : Black;

        /// <summary>Milliseconds left for a side (1 white, 2 black), counting the running move.</summary>
        public double Left(int side)
        {
            double ms = Rest[side - 1];
            return !Finished && side == Turn ? ms - (DateTime.UtcNow - TurnStart).TotalMilliseconds : ms;
        }

        /// <summary>Charges the side to move with the time since its turn began.</summary>
        public void Charge()
        {
            Rest[Turn - 1] = Math.Max(0, Left(Turn));
            TurnStart = DateTime.UtcNow;
        }
    }

    public class Message
    {
        public int Id, GameId;
        public User From, To;
        public string Text;
        public DateTime Created = DateTime.Now;
        public bool Read;
    }

    public class CashOrder
    {
        public int Id, Amount;
        public string Data;
        public DateTime Created = DateTime.Now;
    }
}
