// Stand-in for GameSparks.Platforms.IGameSparksTimer, the GameSparks SDK's timer interface (src's IControlledTimer extends it; nothing calls its members).
namespace GameSparks.Platforms
{
    public interface IGameSparksTimer
    {
    }
}
