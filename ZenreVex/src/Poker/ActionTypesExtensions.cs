using System;
using System.Collections.Generic;
using JalriVo;

namespace ZenreVex.Poker
{
    public static class ActionTypesExtensions
    {
        /// <summary>
        /// The verb in third person, for example "Raises" for Raise, as in "Player Raises".
        /// </summary>
        public static string ToLongAbbrWithS(this ActionTypes type)
        {
            switch (type)
            {
                case ActionTypes.Fold:
                    return "Folds";
                case ActionTypes.Check:
                    return "Checks";
                case ActionTypes.Call:
                case ActionTypes.CallBBV1:
                    return "Calls";
                case ActionTypes.Bet:
                    return "Bets";
                case ActionTypes.Raise:
                    return "Raises";
                default:
                    return type.ToString();
            }
        }

        /// <summary>
        /// The action's word, for example "Raise" for Raise, as the replayer shows it over a seat.
        /// </summary>
        public static string ToLongAbbr(this ActionTypes type)
        {
            switch (type)
            {
                case ActionTypes.Fold:
                    return "Fold";
                case ActionTypes.Check:
                    return "Check";
                case ActionTypes.Call:
                case ActionTypes.CallBBV1:
                    return "Call";
                case ActionTypes.Bet:
                    return "Bet";
                case ActionTypes.Raise:
                    return "Raise";
                default:
                    return type.ToString();
            }
        }

        /// <summary>
        /// One letter, as a hand row writes the action before its amount: F, X, C, B or R.
        /// </summary>
        public static string ToShortAbr(this ActionTypes type)
        {
            switch (type)
            {
                case ActionTypes.Fold:
                    return "F";
                case ActionTypes.Check:
                    return "X";
                case ActionTypes.Call:
                case ActionTypes.CallBBV1:
                    return "C";
                case ActionTypes.Bet:
                    return "B";
                case ActionTypes.Raise:
                    return "R";
                default:
                    return type.ToString();
            }
        }

        /// <summary>
        /// The other actions open to a player at the same decision: facing a bet these are fold,
        /// call and raise; with nothing to call, check and bet. CallBBV1 counts as a call, and
        /// Undefined has none. A new list is returned on every call.
        /// </summary>
        public static List<ActionTypes> GetAnalogActionTypes(this ActionTypes type)
        {
            switch (type)
            {
                case ActionTypes.Fold:
                    return new List<ActionTypes> { ActionTypes.Call, ActionTypes.Raise };
                case ActionTypes.Call:
                case ActionTypes.CallBBV1:
                    return new List<ActionTypes> { ActionTypes.Fold, ActionTypes.Raise };
                case ActionTypes.Raise:
                    return new List<ActionTypes> { ActionTypes.Fold, ActionTypes.Call };
                case ActionTypes.Check:
                    return new List<ActionTypes> { ActionTypes.Bet };
                case ActionTypes.Bet:
                    return new List<ActionTypes> { ActionTypes.Check };
                default:
                    return new List<ActionTypes>();
            }
        }

        /// <summary>
        /// True when both actions belong to the same decision, so taking one of them means the
        /// player had the opportunity for the other. Every action is analogous to itself, and
        /// CallBBV1 is treated as Call.
        /// </summary>
        public static bool IsAnalogueTo(this ActionTypes type, ActionTypes other)
        {
            if (type == ActionTypes.CallBBV1)
                type = ActionTypes.Call;
            if (other == ActionTypes.CallBBV1)
                other = ActionTypes.Call;

            return type == other || type.GetAnalogActionTypes().Contains(other);
        }

        public static ActionTypes ToActionTypes(this ActionType type)
        {
            switch (type)
            {
                case ActionType.Fold:
                    return ActionTypes.Fold;
                case ActionType.Check:
                    return ActionTypes.Check;
                case ActionType.Call:
                    return ActionTypes.Call;
                case ActionType.Bet:
                    return ActionTypes.Bet;
                case ActionType.Raise:
                    return ActionTypes.Raise;
                default:
                    throw new InvalidOperationException("Unknown live action type " + type);
            }
        }
    }
}
