/*
 * A billing demo deriving from NPDisabledFeatureDemo, with no members.
 */
namespace VoxelBusters.NativePlugins.Demo
{
    public class BillingDemo : NPDisabledFeatureDemo
    {
        #region Demo Implementation

        #endregion

        #region Base class methods
        #endregion
    }
}
