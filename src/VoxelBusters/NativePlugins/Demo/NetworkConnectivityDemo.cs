/*
 * A network connectivity demo deriving from NPDisabledFeatureDemo, with no members.
 */
namespace VoxelBusters.NativePlugins.Demo
{
	using UnityEngine;
	using VoxelBusters.Utility;

	using eActionType	= DemoUIButton.eActionType;

    public class NetworkConnectivityDemo : NPDisabledFeatureDemo
    {
        #region Sample implementation
        #endregion
    }
}
