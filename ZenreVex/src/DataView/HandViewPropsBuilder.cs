/*
 * Fluent builder for HandViewProps. Each step sets one member on the same instance and returns the
 * builder, and Build hands back that instance. Members never set keep the HandViewProps defaults,
 * for example AssignReplayer true and a new HandViewOptions.
 */
using System.Collections.Generic;
using ZenreVex.Config;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataView
{
    public class HandViewPropsBuilder
    {
        private readonly HandViewProps props;

        public HandViewPropsBuilder(Hand hand)
        {
            props = new HandViewProps { Hand = hand };
        }

        public HandViewPropsBuilder Player(string nickname)
        {
            props.PlayerInFocus = nickname;
            return this;
        }

        public HandViewPropsBuilder Group(FilterGroup group)
        {
            props.Group = group;
            return this;
        }

        public HandViewPropsBuilder NoteGroups(IEnumerable<NoteGroup> noteGroups)
        {
            props.NoteGroups = noteGroups;
            return this;
        }

        public HandViewPropsBuilder AssignReplayer(bool assignReplayer)
        {
            props.AssignReplayer = assignReplayer;
            return this;
        }

        public HandViewPropsBuilder Config(ConfigHandView config)
        {
            props.Config = config;
            return this;
        }

        /// <summary>
        /// Returns the builder's own instance, not a copy, so later builder calls still change it.
        /// </summary>
        public HandViewProps Build() => props;
    }
}
