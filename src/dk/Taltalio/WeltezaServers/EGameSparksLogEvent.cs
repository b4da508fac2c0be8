/*
 * Names nineteen log events, from CheckUniquiness at zero through TurnStarted at eighteen, with
 * values following declaration order.
 */
using UnityEngine;
namespace dk.Taltalio.WeltezaServers
{
  public enum EGameSparksLogEvent
  {
    CheckUniquiness,
    IsEmailConfirmed,
    ResendEmailConfirmation,
    SentInvitationsAndFriends,
    NotificationsSeen,
    SyncTradiProfile,
    SyncMarketData,
    TradiProfile,
    MarketData,
    SaveTradiProfile,
    SaveMarketData,
    TradiBattle,
    AcceptTradiBattle,
    CreateTradiBattle,
    DeclineTradiBattle,
    FinishTradiBattleMove,
    Poke,
    MiddleResult,
    TurnStarted
  }
}
