/*
 * Manages an ordered list of ISASQueryModelParameter items. AddParameterItem takes no argument and
 * returns the item. Items can then be deleted, counted, listed, located by position and moved to a
 * new position.
 */
using System;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.QueryModel
{
	[Guid("92B7F328-9754-48ac-B3C2-DCD2A18CD4F6")]
	public interface ISASQueryModelParameterList
	{
		ISASQueryModelParameter AddParameterItem();

		void DeleteParameterItem(ISASQueryModelParameter param);

		int GetPositionForParameterItem(ISASQueryModelParameter param);

		int GetParameterItemCount();

		ISASQueryModelParameter[] GetParameterItems();
		
		void MoveParameterItem( ISASQueryModelParameter param, int ToPosition );
	}
}
