/*
 * Holds state for an address book demo: contacts, their pictures, a scroll view and row and column
 * sizes, with rendering capped at 50 contacts.
 */
namespace VoxelBusters.NativePlugins.Demo
{
	using UnityEngine;
	using VoxelBusters.Utility;

	using eActionType	= DemoUIButton.eActionType;

	public class AddressBookDemo : NPDisabledFeatureDemo
	{
		#region Properties

		private AddressBookContact[]	m_contactsInfo;
		private Texture[]				m_contactPictures;
		private GUIScrollView			m_contactsScrollView;
		private float					m_eachRowHeight = 150;
		private float					m_eachColumnWidth;
		private int						m_maxContactsToRender	= 50;
		#endregion
	}
}
