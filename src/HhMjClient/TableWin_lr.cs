using PeldaVio.Comm;
using PeldaVio.HhMjClient;

namespace HhMjClient
{
	internal class TableWin_lr:PeldaVio.HhMjClient.TableWin_lr
	{
		public TableWin_lr(GameClient app, int tablenum): 
			base(app, tablenum)
		{

		}
	}
}
