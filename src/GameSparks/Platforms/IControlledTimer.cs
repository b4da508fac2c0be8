/*
 * Extends IGameSparksTimer with an Update method that takes a tick count.
 */
namespace GameSparks.Platforms
{
  public interface IControlledTimer: IGameSparksTimer
  {
    void Update (long ticks);
  }
}
