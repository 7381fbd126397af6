/*
 * Declares a table window type whose constructor simply forwards to its base.
 */
using JGame.Comm;

namespace HhMjClient
{
	internal class TableWin_lr:JGame.HhMjClient.TableWin_lr
	{
		public TableWin_lr(GameClient app, int tablenum): 
			base(app, tablenum)
		{

		}
	}
}
