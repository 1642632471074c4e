using ZenreVex.Poker;
using ZenreVex.ParseAndProcess;


namespace ZenreVex.Live
{
    /// <summary>
    /// Represents initial state of the seat (stacksize and so on)
    /// </summary>
    public class InitialSeatStateLive
    {
        /// <summary>
        /// Seat number
        /// </summary>
        public int SeatNmb { get; set; }
            
        
        /// <summary>
        /// Player's nickname
        /// </summary>
        public string Nickname { get; set; }
            
        
        /// <summary>
        /// Player's stacksize
        /// </summary>
        public double Stacksize { get; set; }
            

        /// <summary>
        /// If player posted big blind
        /// </summary>
        public bool PostedBigBlind { get; set; }
           
        
        /// <summary>
        /// If player posted small blind
        /// </summary>
        public bool PostedSmallBlind { get; set; }
            
        
        /// <summary>
        /// If player posted big blind out of quenue
        /// </summary>
        public bool PostedBigBlindOutOfQueue { get; set; }
            
        
        /// <summary>
        /// If player posted small blind out of quenue
        /// </summary>
        public bool PostedSmallBlindOutOfQueue { get; set; }
            
        
        /// <summary>
        /// If player posted straddle
        /// </summary>
        public bool PostedStraddle;
            

        /// <summary>
        /// For example, in Stars small blind pre-auction is counted as bet,
        /// and it displayed in seat bet in data from memory
        /// </summary>
        public double? InitialBetAmount { get; set; }


        /// <summary>
        /// Player's position at the table
        /// </summary>
        public Positions Position { get; set; }

        
        /// <summary>
        /// If a player is dealer
        /// </summary>
        public bool IsDealer { get; set; }


        /// <summary>
        /// If this seat is hero's seat
        /// </summary>
        public bool IsHero { get; set; }


        /// <summary>
        /// Player's pocket cards. Only available for hero
        /// </summary>
        public PocketCards PocketCards { get; set; }


        /// <summary>
        /// Stored hand records number seats from 1 and live seats from 0, so seat 3 here becomes
        /// seat 2; ToPlayerInHand adds the 1 back.
        /// </summary>
        public static InitialSeatStateLive FromPlayerInHand(PlayerInHand player, double sbAmount, double bbAmount)
        {
            var state = new InitialSeatStateLive
            {
                SeatNmb = player.SeatNmb - 1,
                Nickname = player.Nickname, 
                Stacksize = player.InitialStacksize,
                PostedBigBlind = player.PostedBigBlindFirst,
                PostedSmallBlind = player.PostedSmallBlindFirst,
                PostedSmallBlindOutOfQueue = player.PostedSmallBlindOutOfQueue,
                PostedBigBlindOutOfQueue = player.PostedBigBlindOutOfQueue,
                Position = player.Position,
                IsDealer = player.IsDealer,
                IsHero = player.IsHero,
                PocketCards = player.PocketCards,
                PostedStraddle = player.PostedStraddle,
            };

            // A first-posted big blind wins over a small blind, so a seat flagged with both starts
            // with bbAmount.
            if(player.PostedBigBlindFirst)
            {
                state.InitialBetAmount = bbAmount;
            }
            else if(player.PostedSmallBlindFirst)
            {
                state.InitialBetAmount = sbAmount;
            }

            // An out-of-queue big blind is checked last and overwrites any amount set above. An
            // out-of-queue small blind sets no initial bet.
            if(player.PostedBigBlindOutOfQueue)
            {
                state.InitialBetAmount = bbAmount;
            }

            return state;
        }


        /// <summary>
        /// Position and PocketCards are not copied back, and InitialBetAmount is dropped, so a
        /// round trip loses them.
        /// </summary>
        public PlayerInHand ToPlayerInHand()
        {
            return new PlayerInHand(null)
            {
                SeatNmb = SeatNmb + 1,
                Nickname = Nickname, 
                InitialStacksize = Stacksize,
                PostedBigBlindFirst = PostedBigBlind,
                PostedSmallBlindFirst = PostedSmallBlind,
                PostedBigBlindOutOfQueue = PostedBigBlindOutOfQueue,
                PostedSmallBlindOutOfQueue = PostedSmallBlindOutOfQueue,
                IsDealer = IsDealer,
                IsHero = IsHero,
                PostedStraddle = PostedStraddle
            };
        }


        public override string ToString()
        {
            return $"Seat {SeatNmb}: {Nickname} {Stacksize}";
        }
    }
}
