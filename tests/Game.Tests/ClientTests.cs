using System;
using UnityEngine;
using Xunit;

/// <summary>The client library against a listener playing the server.</summary>
public class ClientTests
{
	private const char SEP = FakeServer.SEP;

	[Fact]
	public void HallLoginShowsRoomsAndOwnInfo()
	{
		using FakeServer server = Game.Start();
		string line = Game.ClickLogin(server, "zhang3", "secret77");
		Assert.StartsWith("Lzhang3" + SEP + ZXBase.getMD5String("secret77") + SEP + "hhmj" + SEP + "0" + SEP, line);
		server.Send("L012,0,500,10001,0,3,8800,2,7,0" + SEP + Game.Rooms);
		Game.Until(() => GameManage.gamescene_type == 1);
		Assert.Equal(10001, GameManage.hall_userinfo[3]);
		Assert.Equal("请选择要登陆的房间", Game.Label("UIManage/uiRoot/PanelFunction/SysTips/tips0"));
		Assert.Equal("200", Game.Label("UIManage/uiRoot/PanelSet/Room1/diFen"));
		Assert.Equal("zhang3", Game.Label("UIManage/pNick/Button_Nick0/Label"));
		Assert.Equal("8800", Game.Label("UIManage/pNick/Button_Nick0/Labelcoin2"));
		Assert.False(Game.Find("UIManage/LoginPan").activeInHierarchy);
	}

	[Fact]
	public void RefusedHallLoginShowsTheServersText()
	{
		using FakeServer server = Game.Start();
		Game.ClickLogin(server, "zhang3", "wrong");
		server.Send("L1密码错误");
		Game.Until(() => Login.getInstance().login_error.text == "密码错误");
		Assert.True(Game.Find("UIManage/LoginPan").activeInHierarchy);
	}

	[Fact]
	public void RegisterAsksForTheNameThenRegistersAndLogsIn()
	{
		using FakeServer server = Game.Start();
		Game.Click("UIManage/LoginPan", "Reg_OnClick");
		Game.Find("Reg/panelObj_Reg/input_userid").GetComponent<UIInput>().text = "lisi88";
		Game.Find("Reg/panelObj_Reg/input_userid").SendMessage("OnSelect", false);
		Assert.Equal("Nlisi88", server.Expect("N"));
		server.Send("N0lisi88");
		Game.Until(() => Reg.instance.sprite_tip[0].spriteName == "right");

		Game.Find("Reg/panelObj_Reg/input_pwd").GetComponent<UIInput>().text = "secret77";
		Game.Find("Reg/panelObj_Reg/input_pwd2").GetComponent<UIInput>().text = "secret77";
		Game.Find("Reg/panelObj_Reg/input_name").GetComponent<UIInput>().text = "李四";
		Game.Find("Reg/panelObj_Reg/input_cardid").GetComponent<UIInput>().text = "11010519491231002X";
		Input.QueueKey(KeyCode.Return);   // Return submits only with the agreement ticked
		Assert.Throws<TimeoutException>(() => server.Expect("R", 0.5));
		Reg.instance.check_Read.isChecked = true;
		Game.Click("Reg", "OnClick_Reg");
		Assert.StartsWith("Rlisi88" + SEP + ZXBase.getMD5String("secret77") + SEP + "李四" + SEP, server.Expect("R"));
		server.Send("R1用户名已存在");
		Game.Until(() => Reg.instance.lable_Tips[4].text == "用户名已存在");

		Game.Click("Reg", "OnClick_Reg");
		server.Expect("R");
		server.Send("R0");
		Assert.StartsWith("Llisi88" + SEP, server.Expect("L"));
		Input.QueueKey(KeyCode.Return);   // nor while the form is hidden
		Assert.Throws<TimeoutException>(() => server.Expect("R", 0.5));
	}

	[Fact]
	public void RoomLoginShowsTheRoomAndSeatsComeThroughTheTable()
	{
		using FakeServer server = Game.Start();
		Game.EnterRoom(server);
		Assert.True(Game.Find("UIManage/uiRoot/mainButton/btnKaishi").GetComponent<BoxCollider>().enabled);
		server.Send("GC01wangwu,1,3,0,5,0,0,6600,2,0,30,0,0,0,北京");
		Game.Until(() => Game.Label("UIManage/pNick/Button_Nick1/Label") == "wangwu");
		Assert.Equal("北京", GameManage.getInstance().TableDesk.Players[1].HailFrom);
	}

	[Fact]
	public void RefusedRoomLoginGoesBackToTheListWithTheText()
	{
		using FakeServer server = Game.Start();
		Game.LogIn(server);
		Game.Click("UIManage", "roomClick1");
		Assert.Equal("M2" + SEP + "0", server.Expect("M"));
		server.Send("M1房间已满，请稍后再试");
		Game.Until(() => Game.Label("UIManage/uiRoot/PanelFunction/SysTips/tips0") == "房间已满，请稍后再试");
		Assert.Equal(1, GameManage.gamescene_type);
	}

	[Fact]
	public void LostConnectionInARoomReconnectsToTheRoom()
	{
		using FakeServer server = Game.Start();
		Game.EnterRoom(server);
		server.Drop();
		Game.Until(() => Game.Label("UIManage/uiRoot/PanelFunction/SysTips/tips0") == "网络中断，正在重新连接中.....");
		Assert.StartsWith("Lzhang3" + SEP, server.Expect("L"));
		server.Send("L012,0,500,10001,0,3,8800,2,7,0" + SEP + Game.Rooms);
		Assert.Equal("M1" + SEP + "1", server.Expect("M"));
		Game.Until(() => Game.Label("UIManage/uiRoot/PanelFunction/SysTips/tips0") == UIManage.RECON_MSG_STR);
		Assert.Equal(2, server.Connections);
	}
}
