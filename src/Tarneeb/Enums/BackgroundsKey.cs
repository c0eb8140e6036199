/*
 * Names background keys: Menu is 0, Qasr is 6 and None is 7.
 */
using UnityEngine;

namespace Tarneeb.Enums
{
    public enum BackgroundsKey
    {
        Menu,
        Corniche,
        PoolDeck,
        Cafe,
        Restaurant,
        Lounge,
        Qasr,
        None
    }
}
