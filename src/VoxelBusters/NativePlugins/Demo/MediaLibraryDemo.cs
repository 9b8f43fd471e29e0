/*
 * Holds inspector fields for a media library demo: a direct video file URL, a YouTube video ID, an
 * HTML asset and video ID for a Vimeo player, and an image-editing flag that starts true.
 */
namespace VoxelBusters.NativePlugins.Demo
{
	using UnityEngine;
	using VoxelBusters.Utility;

	using eActionType	= DemoUIButton.eActionType;

    public class MediaLibraryDemo : NPDisabledFeatureDemo
    {
		#region Properties

		[SerializeField]
		[Header("Video Section")]
		[Tooltip("This needs to be direct link to the video file. ex: http://www.google.com/video.mp4")]
		private string		m_videoURL;
		[SerializeField]
		private string		m_youtubeVideoID;		
		[SerializeField]
		private TextAsset	m_vimeoPlayerHTML;
		[SerializeField]
		private string		m_vimeoVideoID;

		private bool		m_canEditImages	= true;

		#endregion
    }
}
