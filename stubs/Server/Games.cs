// Stand-in for the game server: games (moves checked with ChessDotNet, clocks, draw/take-back/resign,
// finish, settlement, analysis), replays, live games, watchers and reputation votes.
using System;
using System.Collections.Generic;
using System.Linq;
using ChessDotNet;
using Newtonsoft.Json.Linq;
using VelveLia;
using static SeldaLor.Constants;

namespace Server
{
    public partial class GameServer
    {
        public const int RatingStep = 25;
        public const double AnalysisMs = 1500;
        protected readonly List<Game> games = new List<Game>();
        protected readonly Dictionary<(int, int), int> pairWins = new Dictionary<(int, int), int>();

        protected void RegisterGames()
        {
            On("chess.move", MoveRequest);
            On("chess.draw", (c, r) => Offer(c, r, "draw"));
            On("chess.abort", (c, r) => Offer(c, r, "abort"));
            On("chess.resign", (c, r) =>
            {
                Game g = c.User.Game;
                if (g == null)
                {
                    Reply(c, r, new { result = ECNoData });
                    return;
                }
                Push(g.Other(c.User), "chess.resign.response", new { result = 0, id_game = g.Id, id_user = c.User.Id });
                Finish(g, g.Other(c.User).Id, FSResigned);
            });
            On("chess.getgame", GetGame);
            On("chess.watchers", (c, r) =>
            {
                Game g = games.Find(x => x.Id == I(r, "id_game"));
                Reply(c, r, g == null ? J(new { result = ECNoData }) : WatchersInfo(g));
            });
            On("chess.list", ListGames);
            On("chess.setrep", (c, r) =>
            {
                Game g = games.Find(x => x.Id == I(r, "id_game"));
                User u = FindUser(I(r, "id_user"));
                bool ok = g != null && g.Finished && g.Has(c.User) && u == g.Other(c.User) && g.Voted.Add(c.User.Id);
                if (ok)
                {
                    u.RepVotes++;
                    u.RepPlus += I(r, "value") > 0 ? 1 : 0;
                }
                Reply(c, r, new { result = ok ? 0 : ECNoData, id_user = I(r, "id_user"), reputation = u?.Reputation ?? 0 });
            });
            On("chess.getrep", (c, r) =>
            {
                User u = FindUser(I(r, "id_user")) ?? c.User;
                Reply(c, r, new { result = 0, id_user = u.Id, reputation = u.Reputation, votes = u.RepVotes });
            });
        }

        /// <summary>Board as int[64], index row*8+column, cell side*10+type (1 pawn, 2 rook, 3 knight, 4 bishop, 5 queen, 6 king).</summary>
        protected static int[] Board(ChessGame chess)
        {
            return chess.GetBoard().Select(p => p == null ? 0
                : (p.Owner == Player.White ? 10 : 20) + "prnbqk".IndexOf(char.ToLowerInvariant(p.GetFenCharacter())) + 1).ToArray();
        }

        /// <summary>The move with its UIPromotionCode as the ChessDotNet letter; a code that is no promotion piece gives a queen.</summary>
        protected static Move ToMove(ChessGame chess, int[] m)
        {
            Position from = new Position(m[0], m[1]), to = new Position(m[2], m[3]);
            char p = char.ToUpperInvariant(UIChessUtils.GetPromotionPiece(m[4], chess.WhoseTurn).GetFenCharacter());
            return new Move(from, to, chess.WhoseTurn, chess.IsPromotionMove(from, to) ? "QRBN".IndexOf(p) >= 0 ? p : 'Q' : (char?)null);
        }

        protected static int Seconds(Game g, int side)
        {
            return (int)Math.Ceiling(Math.Max(0, g.Left(side)) / 1000);
        }

        protected object Clocks(Game g)
        {
            return new[] { new { id = g.White.Id, time = Seconds(g, 1) }, new { id = g.Black.Id, time = Seconds(g, 2) } };
        }

        protected JObject GameCard(Game g, int side)
        {
            return Card(g.Side(side), null, new { time = Seconds(g, side) });
        }

        /// <summary>The game state of chess.start and chess.getgame; viewer null for replays and watchers.</summary>
        protected JObject State(Game g, User viewer)
        {
            bool player = viewer != null && g.Has(viewer);
            JObject o = J(new
            {
                result = 0,
                id_game = g.Id,
                id_opponent = player ? g.Other(viewer).Id : 0,
                side = player && viewer == g.Black ? 2 : 1,
                turn = g.Turn,
                board = Board(g.Chess),
                moves = g.Moves,
                game_time = g.Minutes,
                users = new[] { GameCard(g, 1), GameCard(g, 2) }
            });
            if (g.Finished)
            {
                o["winner"] = g.Winner;
                o["status"] = g.Status;
            }
            return o;
        }

        /// <summary>To both players and every watcher.</summary>
        protected void SendGame(Game g, string command, object body)
        {
            JObject o = J(body);
            foreach (User p in g.Players)
            {
                if (p.Conn != null)
                {
                    Send(p.Conn, command, o);
                }
            }
            foreach (Conn w in g.Watchers)
            {
                Send(w, command, o);
            }
        }

        protected void MoveRequest(Conn c, JObject r)
        {
            User u = c.User;
            Game g = u.Game;
            int[] m = (r["move"] as JArray)?.Select(x => (int)x).Concat(new[] { 0 }).Take(5).ToArray();
            if (g == null || m == null || m.Length < 5 || m.Take(4).Any(x => x < 0 || x > 7) || g.Side(g.Turn) != u)
            {
                Reply(c, r, new { result = ECNoData, id_game = g?.Id ?? 0 });
                return;
            }
            Move move = ToMove(g.Chess, m);
            if (!g.Chess.IsValidMove(move))
            {
                Reply(c, r, new { result = ECNoData, id_game = g.Id });
                return;
            }
            if (g.Left(g.Turn) <= 0)
            {
                Finish(g, g.Other(u).Id, FSTimeOut);
                return;
            }
            g.Charge();
            g.Chess.MakeMove(move, true);
            m[4] = move.Promotion == null ? 0 : UIChessUtils.GetPromotionCode(g.Chess.GetPieceAt(move.NewPosition));
            g.Moves.Add(m);
            g.Offers.Clear();
            SendGame(g, "chess.move.response", new { result = 0, id_game = g.Id, move = m, turn = g.Turn, users = Clocks(g) });
            if (g.Chess.IsCheckmated(g.Chess.WhoseTurn))
            {
                Finish(g, u.Id, FSCheckMate);
            }
            else if (g.Chess.IsStalemated(g.Chess.WhoseTurn))
            {
                Finish(g, 0, FSDraw);
            }
        }

        /// <summary>
        /// Draw and take-back: status 0 offers (the opponent gets it), 1 agrees, 2 refuses (the
        /// requester gets the answer). An agreed draw ends the game; an agreed take-back undoes the
        /// last move and sends the new state to both players and the watchers.
        /// </summary>
        protected void Offer(Conn c, JObject r, string kind)
        {
            User u = c.User;
            Game g = u.Game;
            string command = "chess." + kind + ".response";
            int status = I(r, "status"), from;
            if (g == null || status != ACRequestSend && (!g.Offers.TryGetValue(kind, out from) || from == u.Id))
            {
                Reply(c, r, new { result = ECNoData, id_game = g?.Id ?? 0 });
                return;
            }
            User other = g.Other(u);
            if (status == ACRequestSend)
            {
                g.Offers[kind] = u.Id;
                Push(other, command, new { result = 0, id_game = g.Id, status, id_user = u.Id });
                return;
            }
            g.Offers.Remove(kind);
            status = status == ACRequestAgree ? ACRequestAgree : ACRequestCancel;
            if (status == ACRequestCancel || kind == "draw")
            {
                Push(other, command, new { result = 0, id_game = g.Id, status, id_user = u.Id });
                if (status == ACRequestAgree)
                {
                    Finish(g, 0, FSDraw);
                }
                return;
            }
            g.Charge();
            if (g.Moves.Count > 0)
            {
                g.Moves.RemoveAt(g.Moves.Count - 1);
                g.Chess = new ChessGame();
                foreach (int[] m in g.Moves)
                {
                    g.Chess.MakeMove(ToMove(g.Chess, m), true);
                }
            }
            SendGame(g, command, new { result = 0, id_game = g.Id, status, id_user = u.Id, moves = g.Moves, board = Board(g.Chess), turn = g.Turn, users = Clocks(g) });
        }

        /// <summary>Ends a game: chess.finish to players and watchers, settlement, missions, and the analysis pushed as chess.diagram a moment later.</summary>
        protected void Finish(Game g, int winner, int status)
        {
            if (g.Finished)
            {
                return;
            }
            g.Charge();
            g.Finished = true;
            g.Winner = winner;
            g.Status = status;
            g.Offers.Clear();
            SendGame(g, "chess.finish", new { result = 0, id_game = g.Id, winner, status });
            g.Watchers.Clear();
            Analyse(g);
            Settle(g);
            foreach (User p in g.Players)
            {
                if (p.Game == g)
                {
                    p.Game = null;
                }
                p.LastSeen = DateTime.Now;
                Advance(p, winner == p.Id);
            }
            Later(AnalysisMs, () =>
            {
                g.MarksReady = true;
                foreach (User p in g.Players)
                {
                    Push(p, "chess.diagram", new { result = 0, id_game = g.Id, marks = g.Marks[p.Id] });
                }
            });
        }

        /// <summary>The winner takes the bet less the fee from the loser; rating and experience move by plain amounts.</summary>
        protected void Settle(Game g)
        {
            User w = g.Winner == g.White.Id ? g.White : g.Winner == g.Black.Id ? g.Black : null;
            if (w == null)
            {
                foreach (User p in g.Players)
                {
                    p.Draws++;
                    p.Xp += 15;
                    g.Info[p.Id] = new[] { 0, 0, 0, 15 };
                }
                return;
            }
            User l = g.Other(w);
            int fee = Fee(g.Bet, w.Vip), pair;
            w.Wins++;
            l.Loses++;
            w.Xp += 30;
            l.Xp += 10;
            w.Rating += RatingStep;
            l.Rating = Math.Max(100, l.Rating - RatingStep);
            g.Info[w.Id] = new[] { RatingStep, g.Bet, 2 * g.Bet - fee, 30 };
            g.Info[l.Id] = new[] { -RatingStep, g.Bet, 0, 10 };
            pairWins.TryGetValue((w.Id, l.Id), out pair);
            pairWins[(w.Id, l.Id)] = pair + 1;
            Transfer(w, g.BetType, g.Bet - fee);
            Transfer(l, g.BetType, -g.Bet);
        }

        /// <summary>
        /// Marks [bad, weak, good, best] per player by a plain rule: a check is best, a move whose
        /// piece is taken at once is bad, a capture is good, any other move is weak.
        /// </summary>
        protected void Analyse(Game g)
        {
            ChessGame chess = new ChessGame();
            int[][] marks = { new int[4], new int[4] };
            for (int i = 0; i < g.Moves.Count; i++)
            {
                int[] m = g.Moves[i];
                Player p = chess.WhoseTurn;
                chess.MakeMove(ToMove(chess, m), true);
                bool lost = i + 1 < g.Moves.Count && g.Moves[i + 1][2] == m[2] && g.Moves[i + 1][3] == m[3];
                int mark = chess.IsInCheck(chess.WhoseTurn) ? 3 : lost ? 0 : chess.Moves[chess.Moves.Count - 1].IsCapture ? 2 : 1;
                marks[p == Player.White ? 0 : 1][mark]++;
            }
            g.Marks[g.White.Id] = marks[0];
            g.Marks[g.Black.Id] = marks[1];
        }

        /// <summary>status 1: chess.result; listen 1: watch (state, then watchers pushes); listen 0: stop watching; else the replay state.</summary>
        protected void GetGame(Conn c, JObject r)
        {
            if (r["listen"] != null && I(r, "listen") == ACListenOff)
            {
                Unwatch(c);
                return;
            }
            Game g = games.Find(x => x.Id == I(r, "id_game"));
            if (g == null)
            {
                Reply(c, r, new { result = ECNoData }, I(r, "status") == ACGameResult ? "chess.result" : null);
                return;
            }
            if (I(r, "status") == ACGameResult && r["listen"] == null)
            {
                Reply(c, r, Result(g, c.User), "chess.result");
                return;
            }
            Reply(c, r, State(g, null));
            if (I(r, "listen") == ACListenOn && !g.Finished)
            {
                Unwatch(c);
                g.Watchers.Add(c);
                PushWatchers(g);
            }
        }

        protected JObject Result(Game g, User me)
        {
            User viewer = g.Has(me) ? me : g.White;
            int[] info;
            int wh, bl;
            if (!g.Info.TryGetValue(viewer.Id, out info))
            {
                info = new int[4];
            }
            pairWins.TryGetValue((g.White.Id, g.Black.Id), out wh);
            pairWins.TryGetValue((g.Black.Id, g.White.Id), out bl);
            JObject o = J(new
            {
                result = 0,
                id_game = g.Id,
                id_opponent = g.Other(viewer).Id,
                data = new[] { Card(g.White, me), Card(g.Black, me) },
                winner = g.Winner,
                status = g.Status,
                d_rating = info[0],
                bet = info[1],
                bet_type = g.BetType,
                winner_bonus = info[2],
                d_xp = info[3],
                wh_wins = wh,
                bl_wins = bl
            });
            if (g.MarksReady)
            {
                o["marks"] = new JArray(g.Marks[viewer.Id]);
            }
            return o;
        }

        protected void Unwatch(Conn c)
        {
            foreach (Game g in games.Where(x => x.Watchers.Remove(c)).ToList())
            {
                PushWatchers(g);
            }
        }

        protected JObject WatchersInfo(Game g)
        {
            return J(new
            {
                result = 0,
                id_game = g.Id,
                users_count = g.Watchers.Count,
                users = g.Watchers.Where(w => w.User != null).Select(w => new { username = w.User.Username, avatar = w.User.Avatar, country_flag = (string)Card(w.User)["country_flag"] })
            });
        }

        protected void PushWatchers(Game g)
        {
            SendGame(g, "chess.watchers.response", WatchersInfo(g));
        }

        /// <summary>Live games (in_action 1, text matches either player) or the finished games of id_user (own when 0, text matches the opponent).</summary>
        protected void ListGames(Conn c, JObject r)
        {
            string text = S(r, "text");
            int uid = I(r, "id_user") > 0 ? I(r, "id_user") : c.User.Id;
            IEnumerable<Game> list = I(r, "in_action") == 1
                ? games.Where(g => !g.Finished && (Match(g.White, text) || Match(g.Black, text)))
                : games.Where(g => g.Finished && (g.White.Id == uid || g.Black.Id == uid) && Match(g.White.Id == uid ? g.Black : g.White, text));
            Page(c, r, list.OrderByDescending(g => g.Id).Select(g => J(new
            {
                id = g.Id,
                users = new[] { GameCard(g, 1), GameCard(g, 2) },
                bet = g.Bet,
                bet_type = g.BetType,
                game_time = g.Minutes,
                created = D(g.Created),
                winner = g.Winner,
                status = g.Status
            })));
        }
    }
}
