/*
 * Lets a component report whether it uses a given tk2d sprite collection and rebuild on demand.
 */
using tk2dRuntime;
using UnityEngine;

namespace tk2dRuntime
{
    public interface ISpriteCollectionForceBuild
    {
        bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection);
        void ForceBuild();
    }
}
