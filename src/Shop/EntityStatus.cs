/*
 * Four shop entity statuses, from AlreadyOwned at zero to Buyable at three.
 */
namespace Shop
{
  public enum EntityStatus
  {
    AlreadyOwned,
    Unavailable,
    Unaffordable,
    Buyable
  }
}
