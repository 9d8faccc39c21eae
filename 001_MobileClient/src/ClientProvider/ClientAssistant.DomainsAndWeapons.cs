/*
 * Builds outgoing request tables for the consecutive server function ids 82 through 110, with one
 * public method per id. Most methods create a DataFormat.Table sized to their argument count. Each
 * then stamps the function id and a signal chosen from isReturnRequired, adds one record of the
 * arguments as strings in parameter order, and passes the table to BeginSend; one method builds
 * its table with QuickSet instead. If any of that throws, the method logs the message and builds a
 * one-column error table with the same function id and a BadRequest signal. That table goes to
 * CallbackEntry, so callers learn of local failures there rather than through an exception.
 */
using System;
using UnityEngine;

using SmoothMoves;

namespace ClientProvider
{
	public partial class ClientAssistant
	{
		/// <summary>
		/// Sends function 82 with one column holding the player id; for _id 1234 the record is
		/// {"1234"}. The step comments in this method describe the shape that the later methods
		/// repeat.
		/// </summary>
		public void GetPlayerDomainInfo(uint _id, bool isReturnRequired = true)
		{
			// The try covers both building the table and the BeginSend call, so an exception
			// raised inside BeginSend also lands in the catch below.
			try
			{
				DataFormat.Table tbl = new DataFormat.Table();
				// The column count passed here matches the number of strings in the record added
				// below. A method that gains a parameter needs both values changed together.
				tbl.InitTable(1, false);
				
				// Several requests here share this one-column {id} layout: functions 82, 91, 94,
				// 98, 104, 105, 109 and 110. The function id is the only thing that tells them
				// apart.
				tbl.FuncId = 82;
				// isReturnRequired defaults to true, which selects Request; passing false selects
				// ClientCall. The flag affects only this path: the error table in the catch is
				// always marked BadRequest and always passed to CallbackEntry.
				tbl.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.ClientCall;
				
				// uint.ToString yields plain decimal digits, so the id travels as text. Every
				// numeric argument in this file is converted the same way before it is added.
				tbl.AddRecord(new string[] {_id.ToString()});
				
				this.BeginSend(tbl);
			}
			catch (Exception e)
			{
				// The log line prefixes the exception message with the method name so the failing
				// request can be identified; only the message is logged, not the stack trace.
				this.Logger("GetPlayerDomainInfo_Exception:" + e.Message);
				
				DataFormat.Table tbl = new DataFormat.Table();
				// A fresh table is built here. The one from the try block is out of scope, and it
				// may have been only partly filled when the exception occurred.
				tbl.InitTable(1, true);
				
				// The failure carries the same function id, 82, as the request it replaces, so it
				// can be matched to GetPlayerDomainInfo by id.
				tbl.FuncId = 82;
				tbl.Signal = DataFormat.DataSignal.BadRequest;
				
				// The single column is named error_info. Its value is the same prefixed text that
				// was logged, "GetPlayerDomainInfo_Exception:" followed by the message.
				tbl.SetFieldName(0, "error_info");
				tbl.AddRecord(new string[] {"GetPlayerDomainInfo_Exception:" + e.Message});
				
				// CallbackEntry is called directly from inside the catch. If it throws, nothing
				// here catches that exception, and it propagates to the caller of
				// GetPlayerDomainInfo.
				this.CallbackEntry(tbl);
			}
		}
		
		/// <summary>
		/// Sends function 83 with five columns: the id, then the four name strings in the order
		/// given. The strings go into the record unchanged, with no conversion or check, so they
		/// are sent exactly as supplied.
		/// </summary>
		public void SetPlayerDomainInfo(uint _id, string _firstDomainName, string _secondDomainName, string _thirdDomainName, 
			string _fourthDomainName, bool isReturnRequired = true)
		{
			try
			{
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(5, false);
				
				tbl.FuncId = 83;
				tbl.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.ClientCall;
				
				tbl.AddRecord(new string[] {_id.ToString(), _firstDomainName, _secondDomainName, _thirdDomainName, 
					_fourthDomainName});
				
				this.BeginSend(tbl);
			}
			catch (Exception e)
			{
				this.Logger("SetPlayerDomainInfo_Exception:" + e.Message);
				
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(1, true);
				
				tbl.FuncId = 83;
				tbl.Signal = DataFormat.DataSignal.BadRequest;
				
				tbl.SetFieldName(0, "error_info");
				tbl.AddRecord(new string[] {"SetPlayerDomainInfo_Exception:" + e.Message});
				
				this.CallbackEntry(tbl);
			}
		}
		
		/// <summary>
		/// Sends function 84 with two columns, the id and then _type. Because _type is a byte, it
		/// is written as a number from 0 to 255; for _id 10 and _type 3 the record is {"10","3"}.
		/// </summary>
		public void GetPlayerDomainRankList(uint _id, byte _type, bool isReturnRequired = true)
		{
			try
			{
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(2, false);
				
				tbl.FuncId = 84;
				tbl.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.ClientCall;
				
				tbl.AddRecord(new string[] {_id.ToString(), _type.ToString()});
				
				this.BeginSend(tbl);
			}
			catch (Exception e)
			{
				this.Logger("GetPlayerDomainRankList_Exception:" + e.Message);
				
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(1, true);
				
				tbl.FuncId = 84;
				tbl.Signal = DataFormat.DataSignal.BadRequest;
				
				tbl.SetFieldName(0, "error_info");
				tbl.AddRecord(new string[] {"GetPlayerDomainRankList_Exception:" + e.Message});
				
				this.CallbackEntry(tbl);
			}
		}
		
		/// <summary>
		/// Sends function 85 with the same two-column id and _type layout as function 84. Only the
		/// function id differs, so mixing the two ids up would send the other request with no error
		/// raised here.
		/// </summary>
		public void GetPlayerDomainRank(uint _id, byte _type, bool isReturnRequired = true)
		{
			try
			{
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(2, false);
				
				tbl.FuncId = 85;
				tbl.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.ClientCall;
				
				tbl.AddRecord(new string[] {_id.ToString(), _type.ToString()});
				
				this.BeginSend(tbl);
			}
			catch (Exception e)
			{
				this.Logger("GetPlayerDomainRank_Exception:" + e.Message);
				
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(1, true);
				
				tbl.FuncId = 85;
				tbl.Signal = DataFormat.DataSignal.BadRequest;
				
				tbl.SetFieldName(0, "error_info");
				tbl.AddRecord(new string[] {"GetPlayerDomainRank_Exception:" + e.Message});
				
				this.CallbackEntry(tbl);
			}
		}
		
		/// <summary>
		/// Sends function 86 with a single column holding _type and no player id. Every other
		/// single-column request in this file carries the id instead.
		/// </summary>
		public void GetBestPlayers(byte _type, bool isReturnRequired = true)
		{
			try
			{
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(1, false);
				
				tbl.FuncId = 86;
				tbl.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.ClientCall;
				
				tbl.AddRecord(new string[] {_type.ToString()});
				
				this.BeginSend(tbl);
			}
			catch (Exception e)
			{
				this.Logger("GetBestPlayers_Exception:" + e.Message);
				
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(1, true);
				
				tbl.FuncId = 86;
				tbl.Signal = DataFormat.DataSignal.BadRequest;
				
				tbl.SetFieldName(0, "error_info");
				tbl.AddRecord(new string[] {"GetBestPlayers_Exception:" + e.Message});
				
				this.CallbackEntry(tbl);
			}
		}
		
		/// <summary>
		/// Sends function 87 with no arguments. It skips InitTable, FuncId, Signal and AddRecord
		/// and passes the result of QuickSet straight to BeginSend, so this method adds no columns
		/// or record.
		/// </summary>
		public void GetPlayerDomainRankStatus(bool isReturnRequired = true)
		{
			try
			{
				DataFormat.Table tbl = new DataFormat.Table();
				
				// The signal is chosen by the same expression as elsewhere, but it is passed as
				// QuickSet's first argument, with 87 as the second, rather than assigned to
				// Signal.
				this.BeginSend(tbl.QuickSet(isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.ClientCall
					, 87));
			}
			catch (Exception e)
			{
				// The catch still builds the standard one-column error_info table, even though the
				// request path never called InitTable itself.
				this.Logger("GetPlayerDomainRankStatus_Exception:" + e.Message);
				
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(1, true);
				
				tbl.FuncId = 87;
				tbl.Signal = DataFormat.DataSignal.BadRequest;
				
				tbl.SetFieldName(0, "error_info");
				tbl.AddRecord(new string[] {"GetPlayerDomainRankStatus_Exception:" + e.Message});
				
				this.CallbackEntry(tbl);
			}
		}
		
		/// <summary>
		/// Sends function 88 with the id and _spType as a two-column record, with _spType written
		/// as its decimal byte value.
		/// </summary>
		public void Share2SocialPlatform(uint _id, byte _spType, bool isReturnRequired = true)
		{
			try
			{
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(2, false);
				
				tbl.FuncId = 88;
				tbl.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.ClientCall;
				
				tbl.AddRecord(new string[] {_id.ToString(), _spType.ToString()});
				
				this.BeginSend(tbl);
			}
			catch (Exception e)
			{
				this.Logger("Share2SocialPlatform_Exception:" + e.Message);
				
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(1, true);
				
				tbl.FuncId = 88;
				tbl.Signal = DataFormat.DataSignal.BadRequest;
				
				tbl.SetFieldName(0, "error_info");
				tbl.AddRecord(new string[] {"Share2SocialPlatform_Exception:" + e.Message});
				
				this.CallbackEntry(tbl);
			}
		}
		
		/// <summary>
		/// Sends function 89 with the id and _ninjaIndex. The index is sent as given; nothing here
		/// checks its range.
		/// </summary>
		public void UnlockNinja(uint _id, byte _ninjaIndex, bool isReturnRequired = true)
		{
			try
			{
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(2, false);
				
				tbl.FuncId = 89;
				tbl.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.ClientCall;
				
				tbl.AddRecord(new string[] {_id.ToString(), _ninjaIndex.ToString()});
				
				this.BeginSend(tbl);
			}
			catch (Exception e)
			{
				this.Logger("UnlockNinja_Exception:" + e.Message);
				
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(1, true);
				
				tbl.FuncId = 89;
				tbl.Signal = DataFormat.DataSignal.BadRequest;
				
				tbl.SetFieldName(0, "error_info");
				tbl.AddRecord(new string[] {"UnlockNinja_Exception:" + e.Message});
				
				this.CallbackEntry(tbl);
			}
		}
		
		/// <summary>
		/// Sends function 90 with the largest record in this file: 112 columns, one per parameter
		/// before isReturnRequired, in exactly parameter order. No request column is named, so
		/// position alone identifies each value. Inserting a parameter anywhere but the end shifts
		/// every later column, and the 112 below must grow with it.
		/// </summary>
		public void FinishGame4(uint _id, string _udid, uint _gameToken, uint _taskAmount, uint _score, uint _coin, uint _distance,
			uint _timeUsed, byte _performance, byte _riceType, byte _specialSword, byte _paperCount,
			byte _openRushCount, int _openRushTime, byte _windCount, int _windTime, byte _fireCount, int _fireTime,
			byte _thunderCount, int _thunderTime, byte _magnetCount, int _magnetTime,
			byte _sw0Count, int _sw0Time, byte _sw1Count, int _sw1Time, byte _sw2Count, int _sw2Time,
			byte _sw3Count, int _sw3Time, byte _sw4Count, int _sw4Time, byte _sw5Count, int _sw5Time, byte _sw6Count, int _sw6Time,
			byte _sw7Count, int _sw7Time, byte _sw8Count, int _sw8Time, byte _sw9Count, int _sw9Time, byte _sw10Count, int _sw10Time,
			byte _uPaper, byte _uOpenRush, byte _uWind, byte _uFire, byte _uThunder,
			byte _gPaper, byte _gWind, byte _gFire, byte _gThunder, byte _gMagnet, byte _gFeather, byte _gHammer,
			uint _pauseCount, int _pauseTime, uint _jumpUp, uint _jumpDown, byte _flyCount, uint _flyTime,
			byte _continueType, uint _zeroCtnId, uint _zeroDistance, byte _firstCtnNjId, byte _firstCtnNjLv, uint _firstCtnSwId, byte _firstCtnSwLv, uint _firstDistance, 
			byte _secondCtnNjId, byte _secondCtnNjLv, uint _secondCtnSwId, byte _secondCtnSwLv, uint _secondDistance,
			byte _thirdCtnNjId, byte _thirdCtnNjLv, uint _thirdCtnSwId, byte _thirdCtnSwLv, uint _thirdDistance,
			byte _lvType, uint _scoreBare, uint _moneyBare, uint _killNinja, uint _monsterCount, uint _monsterScore,
			uint _obstacleCount, uint _obstacleScore, uint _coinScore, uint _coinCount, uint _coinAll,
			byte _swWaterCount, int _swWaterTime, ulong _pvpId, byte _dieType, byte _zeroCtnDieType, byte _firstCtnDieType,
			byte _secondCtnDieType, byte _thirdCtnDieType, byte _msgCtnDieType, uint _clearScreen, uint _hurtTime,
			byte _waterCount, int _waterTime, byte _uWater, byte _gWater, uint _sword_id, uint _sword_lv, uint zeroCtnSwordId, uint zeroCtnSwordLevel,
			uint rewardType, uint rewardCount,
                     
			bool isReturnRequired = true)
		{
			try
			{
				DataFormat.Table tbl = new DataFormat.Table();
				// 112 is the parameter count. It runs from the 7 values on the first parameter
				// line, through the 11 sw count and time pairs (22 values) and the three
				// five-value continue blocks, to rewardType and rewardCount as columns 111 and
				// 112.
				tbl.InitTable(112, false);
				
				tbl.FuncId = 90;
				tbl.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.ClientCall;
				
				// The values mix types. _udid is a string added as is, and int fields such as
				// _openRushTime turn into text with a leading minus sign when negative. _pvpId is
				// a ulong that can need up to 20 digits, as in 18446744073709551615.
				tbl.AddRecord(new string[] {_id.ToString(), _udid, _gameToken.ToString(), _taskAmount.ToString(), _score.ToString(),
					_coin.ToString(), _distance.ToString(), _timeUsed.ToString(), _performance.ToString(), _riceType.ToString(),
					_specialSword.ToString(), _paperCount.ToString(), _openRushCount.ToString(),
					_openRushTime.ToString(), _windCount.ToString(), _windTime.ToString(), _fireCount.ToString(),
					_fireTime.ToString(), _thunderCount.ToString(), _thunderTime.ToString(), _magnetCount.ToString(),
					_magnetTime.ToString(), _sw0Count.ToString(), _sw0Time.ToString(), _sw1Count.ToString(),
					_sw1Time.ToString(), _sw2Count.ToString(), _sw2Time.ToString(), _sw3Count.ToString(),
					_sw3Time.ToString(), _sw4Count.ToString(), _sw4Time.ToString(), _sw5Count.ToString(),
					_sw5Time.ToString(), _sw6Count.ToString(), _sw6Time.ToString(), _sw7Count.ToString(), _sw7Time.ToString(),
					_sw8Count.ToString(), _sw8Time.ToString(), _sw9Count.ToString(), _sw9Time.ToString(),
					_sw10Count.ToString(), _sw10Time.ToString(), _uPaper.ToString(), _uOpenRush.ToString(),
					_uWind.ToString(), _uFire.ToString(), _uThunder.ToString(), _gPaper.ToString(), _gWind.ToString(), _gFire.ToString(),
					_gThunder.ToString(), _gMagnet.ToString(), _gFeather.ToString(), _gHammer.ToString(), _pauseCount.ToString(),
					_pauseTime.ToString(), _jumpUp.ToString(), _jumpDown.ToString(), _flyCount.ToString(), 
					_flyTime.ToString(), _continueType.ToString(), _zeroCtnId.ToString(), _zeroDistance.ToString(), _firstCtnNjId.ToString(), _firstCtnNjLv.ToString(), _firstCtnSwId.ToString(), _firstCtnSwLv.ToString(), _firstDistance.ToString(),
                    _secondCtnNjId.ToString(), _secondCtnNjLv.ToString(), _secondCtnSwId.ToString(), _secondCtnSwLv.ToString(), _secondDistance.ToString(),
					_thirdCtnNjId.ToString(), _thirdCtnNjLv.ToString(), _thirdCtnSwId.ToString(), _thirdCtnSwLv.ToString(), _thirdDistance.ToString(), _lvType.ToString(),
					_scoreBare.ToString(), _moneyBare.ToString(), _killNinja.ToString(), _monsterCount.ToString(),
					_monsterScore.ToString(), _obstacleCount.ToString(), _obstacleScore.ToString(), _coinScore.ToString(),
					_coinCount.ToString(), _coinAll.ToString(), _swWaterCount.ToString(), _swWaterTime.ToString(),
					_pvpId.ToString(), _dieType.ToString(), _zeroCtnDieType.ToString(), _firstCtnDieType.ToString(),
					_secondCtnDieType.ToString(), _thirdCtnDieType.ToString(), _msgCtnDieType.ToString(), _clearScreen.ToString(), _hurtTime.ToString(),
					_waterCount.ToString(), _waterTime.ToString(), _uWater.ToString(), _gWater.ToString(), _sword_id.ToString(),
					_sword_lv.ToString(), zeroCtnSwordId.ToString(), zeroCtnSwordLevel.ToString(), rewardType.ToString(), rewardCount.ToString()});
				
				this.BeginSend(tbl);
			}
			catch (Exception e)
			{
				this.Logger("FinishGame4_Exception:" + e.Message);
				
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(1, true);
				
				// The error for this 112-column request still uses the one-column error_info
				// layout under function id 90. A BadRequest for 90 therefore holds one column, not
				// 112.
				tbl.FuncId = 90;
				tbl.Signal = DataFormat.DataSignal.BadRequest;
				
				tbl.SetFieldName(0, "error_info");
				tbl.AddRecord(new string[] {"FinishGame4_Exception:" + e.Message});
				
				this.CallbackEntry(tbl);
			}
		}
		
		/// <summary>
		/// Sends function 91 with the id as the only column, the same one-column shape as function
		/// 82.
		/// </summary>
		public void GetNinjaSkinInfo(uint _id, bool isReturnRequired = true)
		{
			try
			{
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(1, false);
				
				tbl.FuncId = 91;
				tbl.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.ClientCall;
				
				tbl.AddRecord(new string[] {_id.ToString()});
				
				this.BeginSend(tbl);
			}
			catch (Exception e)
			{
				this.Logger("GetNinjaSkinInfo_Exception:" + e.Message);
				
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(1, true);
				
				tbl.FuncId = 91;
				tbl.Signal = DataFormat.DataSignal.BadRequest;
				
				tbl.SetFieldName(0, "error_info");
				tbl.AddRecord(new string[] {"GetNinjaSkinInfo_Exception:" + e.Message});
				
				this.CallbackEntry(tbl);
			}
		}
		
		/// <summary>
		/// Sends function 92 with three columns: id, _ninjaIndex and _skinIndex. For player 1,
		/// ninja 2 and skin 5 the record is {"1","2","5"}.
		/// </summary>
		public void UnlockNinjaSkin(uint _id, byte _ninjaIndex, byte _skinIndex, bool isReturnRequired = true)
		{
			try
			{
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(3, false);
				
				tbl.FuncId = 92;
				tbl.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.ClientCall;
				
				tbl.AddRecord(new string[] {_id.ToString(), _ninjaIndex.ToString(), _skinIndex.ToString()});
				
				this.BeginSend(tbl);
			}
			catch (Exception e)
			{
				this.Logger("UnlockNinjaSkin_Exception:" + e.Message);
				
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(1, true);
				
				tbl.FuncId = 92;
				tbl.Signal = DataFormat.DataSignal.BadRequest;
				
				tbl.SetFieldName(0, "error_info");
				tbl.AddRecord(new string[] {"UnlockNinjaSkin_Exception:" + e.Message});
				
				this.CallbackEntry(tbl);
			}
		}
		
		/// <summary>
		/// Sends function 93 with exactly the same three columns, in the same id, ninja, skin
		/// order, as function 92. The two requests differ only in function id.
		/// </summary>
		public void PutOnNinjaSkin(uint _id, byte _ninjaIndex, byte _skinIndex, bool isReturnRequired = true)
		{
			try
			{
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(3, false);
				
				tbl.FuncId = 93;
				tbl.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.ClientCall;
				
				tbl.AddRecord(new string[] {_id.ToString(), _ninjaIndex.ToString(), _skinIndex.ToString()});
				
				this.BeginSend(tbl);
			}
			catch (Exception e)
			{
				this.Logger("PutOnNinjaSkin_Exception:" + e.Message);
				
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(1, true);
				
				tbl.FuncId = 93;
				tbl.Signal = DataFormat.DataSignal.BadRequest;
				
				tbl.SetFieldName(0, "error_info");
				tbl.AddRecord(new string[] {"PutOnNinjaSkin_Exception:" + e.Message});
				
				this.CallbackEntry(tbl);
			}
		}
		
		/// <summary>
		/// Sends function 94 with the id as its only column.
		/// </summary>
		public void GetShopPackage(uint _id, bool isReturnRequired = true)
		{
			try
			{
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(1, false);
				
				tbl.FuncId = 94;
				tbl.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.ClientCall;
				
				tbl.AddRecord(new string[] {_id.ToString()});
				
				this.BeginSend(tbl);
			}
			catch (Exception e)
			{
				this.Logger("GetShopPackage_Exception:" + e.Message);
				
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(1, true);
				
				tbl.FuncId = 94;
				tbl.Signal = DataFormat.DataSignal.BadRequest;
				
				tbl.SetFieldName(0, "error_info");
				tbl.AddRecord(new string[] {"GetShopPackage_Exception:" + e.Message});
				
				this.CallbackEntry(tbl);
			}
		}
		
		/// <summary>
		/// Sends function 95 with id, _type and _sysType in that order; both bytes are written as
		/// decimal text.
		/// </summary>
		public void BuyShopPackageByJade(uint _id, byte _type, byte _sysType, bool isReturnRequired = true)
		{
			try
			{
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(3, false);
				
				tbl.FuncId = 95;
				tbl.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.ClientCall;
				
				tbl.AddRecord(new string[] {_id.ToString(), _type.ToString(), _sysType.ToString()});
				
				this.BeginSend(tbl);
			}
			catch (Exception e)
			{
				this.Logger("BuyShopPackageByJade_Exception:" + e.Message);
				
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(1, true);
				
				tbl.FuncId = 95;
				tbl.Signal = DataFormat.DataSignal.BadRequest;
				
				tbl.SetFieldName(0, "error_info");
				tbl.AddRecord(new string[] {"BuyShopPackageByJade_Exception:" + e.Message});
				
				this.CallbackEntry(tbl);
			}
		}
		
		/// <summary>
		/// Sends function 96 with the id and _dragonIndex as its two columns.
		/// </summary>
		public void OperateDragon(uint _id, byte _dragonIndex, bool isReturnRequired = true)
		{
			try
			{
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(2, false);
				
				tbl.FuncId = 96;
				tbl.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.ClientCall;
				
				tbl.AddRecord(new string[] {_id.ToString(), _dragonIndex.ToString()});
				
				this.BeginSend(tbl);
			}
			catch (Exception e)
			{
				this.Logger("OperateDragon_Exception:" + e.Message);
				
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(1, true);
				
				tbl.FuncId = 96;
				tbl.Signal = DataFormat.DataSignal.BadRequest;
				
				tbl.SetFieldName(0, "error_info");
				tbl.AddRecord(new string[] {"OperateDragon_Exception:" + e.Message});
				
				this.CallbackEntry(tbl);
			}
		}
		
		/// <summary>
		/// Sends function 97 with id and _type. This is the same parameter layout as functions 84
		/// and 85, under a different function id.
		/// </summary>
		public void TakeUpgradeBenifit(uint _id, byte _type, bool isReturnRequired = true)
		{
			try
			{
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(2, false);
				
				tbl.FuncId = 97;
				tbl.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.ClientCall;
				
				tbl.AddRecord(new string[] {_id.ToString(), _type.ToString()});
				
				this.BeginSend(tbl);
			}
			catch (Exception e)
			{
				this.Logger("TakeUpgradeBenifit_Exception:" + e.Message);
				
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(1, true);
				
				tbl.FuncId = 97;
				tbl.Signal = DataFormat.DataSignal.BadRequest;
				
				tbl.SetFieldName(0, "error_info");
				tbl.AddRecord(new string[] {"TakeUpgradeBenifit_Exception:" + e.Message});
				
				this.CallbackEntry(tbl);
			}
		}
		
		/// <summary>
		/// Sends function 98 with the id alone; function 99 below sends the same id plus a _pvpId.
		/// </summary>
		public void GetAllPvpWaitingInfo(uint _id, bool isReturnRequired = true)
		{
			try
			{
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(1, false);
				
				tbl.FuncId = 98;
				tbl.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.ClientCall;
				
				tbl.AddRecord(new string[] {_id.ToString()});
				
				this.BeginSend(tbl);
			}
			catch (Exception e)
			{
				this.Logger("GetAllPvpWaitingInfo_Exception:" + e.Message);
				
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(1, true);
				
				tbl.FuncId = 98;
				tbl.Signal = DataFormat.DataSignal.BadRequest;
				
				tbl.SetFieldName(0, "error_info");
				tbl.AddRecord(new string[] {"GetAllPvpWaitingInfo_Exception:" + e.Message});
				
				this.CallbackEntry(tbl);
			}
		}
		
		/// <summary>
		/// Sends function 99 with id and _pvpId. Because _pvpId is a ulong, the second column can
		/// reach 20 digits; FinishGame4 and MakeBillOfPvp take the same ulong type.
		/// </summary>
		public void GetOnePvpWaitingInfo(uint _id, ulong _pvpId, bool isReturnRequired = true)
		{
			try
			{
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(2, false);
				
				tbl.FuncId = 99;
				tbl.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.ClientCall;
				
				tbl.AddRecord(new string[] {_id.ToString(), _pvpId.ToString()});
				
				this.BeginSend(tbl);
			}
			catch (Exception e)
			{
				this.Logger("GetOnePvpWaitingInfo_Exception:" + e.Message);
				
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(1, true);
				
				tbl.FuncId = 99;
				tbl.Signal = DataFormat.DataSignal.BadRequest;
				
				tbl.SetFieldName(0, "error_info");
				tbl.AddRecord(new string[] {"GetOnePvpWaitingInfo_Exception:" + e.Message});
				
				this.CallbackEntry(tbl);
			}
		}
		
		/// <summary>
		/// Sends function 100 with the id and a byte _mode as its two columns.
		/// </summary>
		public void GetReadyPvpInfo(uint _id, byte _mode, bool isReturnRequired = true)
		{
			try
			{
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(2, false);
				
				tbl.FuncId = 100;
				tbl.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.ClientCall;
				
				tbl.AddRecord(new string[] {_id.ToString(), _mode.ToString()});
				
				this.BeginSend(tbl);
			}
			catch (Exception e)
			{
				this.Logger("GetReadyPvpInfo_Exception:" + e.Message);
				
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(1, true);
				
				tbl.FuncId = 100;
				tbl.Signal = DataFormat.DataSignal.BadRequest;
				
				tbl.SetFieldName(0, "error_info");
				tbl.AddRecord(new string[] {"GetReadyPvpInfo_Exception:" + e.Message});
				
				this.CallbackEntry(tbl);
			}
		}
		
		/// <summary>
		/// Sends function 101 with id and a ulong _pvpId, the same layout as function 99. Only the
		/// function id tells the two requests apart.
		/// </summary>
		public void MakeBillOfPvp(uint _id, ulong _pvpId, bool isReturnRequired = true)
		{
			try
			{
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(2, false);
				
				tbl.FuncId = 101;
				tbl.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.ClientCall;
				
				tbl.AddRecord(new string[] {_id.ToString(), _pvpId.ToString()});
				
				this.BeginSend(tbl);
			}
			catch (Exception e)
			{
				this.Logger("MakeBillOfPvp_Exception:" + e.Message);
				
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(1, true);
				
				tbl.FuncId = 101;
				tbl.Signal = DataFormat.DataSignal.BadRequest;
				
				tbl.SetFieldName(0, "error_info");
				tbl.AddRecord(new string[] {"MakeBillOfPvp_Exception:" + e.Message});
				
				this.CallbackEntry(tbl);
			}
		}
		
		/// <summary>
		/// Sends function 102 with seven columns: the id, the _udid string unchanged, then five
		/// bytes in parameter order. With _id 1, _udid "abc" and bytes 1, 0, 0, 2, 1, the record is
		/// {"1","abc","1","0","0","2","1"}.
		/// </summary>
		public void StartGame2(uint _id, string _udid, byte _useEnergy, byte _useTmpSword, byte _useSpecialRice, byte _mode, byte _type, bool isReturnRequired = true)
		{
			try
			{
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(7, false);
				
				tbl.FuncId = 102;
				tbl.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.ClientCall;
				
				tbl.AddRecord(new string[] {_id.ToString(), _udid, _useEnergy.ToString(), _useTmpSword.ToString(), _useSpecialRice.ToString(), _mode.ToString(), _type.ToString()});
				
				this.BeginSend(tbl);
			}
			catch (Exception e)
			{
				this.Logger("StartGame2_Exception:" + e.Message);
				
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(1, true);
				
				tbl.FuncId = 102;
				tbl.Signal = DataFormat.DataSignal.BadRequest;
				
				tbl.SetFieldName(0, "error_info");
				tbl.AddRecord(new string[] {"StartGame2_Exception:" + e.Message});
				
				this.CallbackEntry(tbl);
			}
		}
		
		/// <summary>
		/// Sends function 103 with id and _msgType. Here _msgType is a uint rather than a byte, so
		/// its text can go beyond 255.
		/// </summary>
		public void PatchedDealMsg(uint _id, uint _msgType, bool isReturnRequired = true)
		{
			try
			{
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(2, false);
				
				tbl.FuncId = 103;
				tbl.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.ClientCall;
				
				tbl.AddRecord(new string[] {_id.ToString(), _msgType.ToString()});
				
				this.BeginSend(tbl);
			}
			catch (Exception e)
			{
				this.Logger("PatchedDealMsg_Exception:" + e.Message);
				
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(1, true);
				
				tbl.FuncId = 103;
				tbl.Signal = DataFormat.DataSignal.BadRequest;
				
				tbl.SetFieldName(0, "error_info");
				tbl.AddRecord(new string[] {"PatchedDealMsg_Exception:" + e.Message});
				
				this.CallbackEntry(tbl);
			}
		}
		
		/// <summary>
		/// Sends function 104 with the id as its only column.
		/// </summary>
		public void GetGameItemList(uint _id, bool isReturnRequired = true)
		{
			try
			{
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(1, false);
				
				tbl.FuncId = 104;
				tbl.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.ClientCall;
				
				tbl.AddRecord(new string[] {_id.ToString()});
				
				this.BeginSend(tbl);
			}
			catch (Exception e)
			{
				this.Logger("GetGameItemList_Exception:" + e.Message);
				
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(1, true);
				
				tbl.FuncId = 104;
				tbl.Signal = DataFormat.DataSignal.BadRequest;
				
				tbl.SetFieldName(0, "error_info");
				tbl.AddRecord(new string[] {"GetGameItemList_Exception:" + e.Message});
				
				this.CallbackEntry(tbl);
			}
		}
		
		/// <summary>
		/// Sends function 105 with the id as its only column.
		/// </summary>
		public void GetWeaponList(uint _id, bool isReturnRequired = true)
		{
			try
			{
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(1, false);
				
				tbl.FuncId = 105;
				tbl.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.ClientCall;
				
				tbl.AddRecord(new string[] {_id.ToString()});
				
				this.BeginSend(tbl);
			}
			catch (Exception e)
			{
				this.Logger("GetWeaponList_Exception:" + e.Message);
				
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(1, true);
				
				tbl.FuncId = 105;
				tbl.Signal = DataFormat.DataSignal.BadRequest;
				
				tbl.SetFieldName(0, "error_info");
				tbl.AddRecord(new string[] {"GetWeaponList_Exception:" + e.Message});
				
				this.CallbackEntry(tbl);
			}
		}
		
		/// <summary>
		/// Sends function 106 with the id and _wpnIdx, then five pairs of a byte type and a ulong
		/// weapon index, in the order 1 to 5. None of these parameters are optional, so every call
		/// supplies all twelve values and all five pairs are always sent.
		/// </summary>
		public void StrengthenWeapon(uint _id, ulong _wpnIdx, byte _eatType1, ulong _eatWpn1, byte _eatType2, ulong _eatWpn2, byte _eatType3, ulong _eatWpn3, byte _eatType4, ulong _eatWpn4, byte _eatType5, ulong _eatWpn5, bool isReturnRequired = true)
		{
			try
			{
				DataFormat.Table tbl = new DataFormat.Table();
				// 12 comes from 1 id, 1 weapon index and 5 pairs of 2 values each.
				tbl.InitTable(12, false);
				
				tbl.FuncId = 106;
				tbl.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.ClientCall;
				
				tbl.AddRecord(new string[] {_id.ToString(), _wpnIdx.ToString(), _eatType1.ToString(), _eatWpn1.ToString(), _eatType2.ToString(), _eatWpn2.ToString(), _eatType3.ToString(), _eatWpn3.ToString(), _eatType4.ToString(), _eatWpn4.ToString(), _eatType5.ToString(), _eatWpn5.ToString()});
				
				this.BeginSend(tbl);
			}
			catch (Exception e)
			{
				this.Logger("StrengthenWeapon_Exception:" + e.Message);
				
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(1, true);
				
				tbl.FuncId = 106;
				tbl.Signal = DataFormat.DataSignal.BadRequest;
				
				tbl.SetFieldName(0, "error_info");
				tbl.AddRecord(new string[] {"StrengthenWeapon_Exception:" + e.Message});
				
				this.CallbackEntry(tbl);
			}
		}
		
		/// <summary>
		/// Sends function 107 with five columns: the id, _wpnIdx and the three ulong indexes
		/// _evoIdx1 to _evoIdx3, all of them always sent.
		/// </summary>
		public void EvolveWeapon(uint _id, ulong _wpnIdx, ulong _evoIdx1, ulong _evoIdx2, ulong _evoIdx3, bool isReturnRequired = true)
		{
			try
			{
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(5, false);
				
				tbl.FuncId = 107;
				tbl.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.ClientCall;
				
				tbl.AddRecord(new string[] {_id.ToString(), _wpnIdx.ToString(), _evoIdx1.ToString(), _evoIdx2.ToString(), _evoIdx3.ToString()});
				
				this.BeginSend(tbl);
			}
			catch (Exception e)
			{
				this.Logger("EvolveWeapon_Exception:" + e.Message);
				
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(1, true);
				
				tbl.FuncId = 107;
				tbl.Signal = DataFormat.DataSignal.BadRequest;
				
				tbl.SetFieldName(0, "error_info");
				tbl.AddRecord(new string[] {"EvolveWeapon_Exception:" + e.Message});
				
				this.CallbackEntry(tbl);
			}
		}
		
		/// <summary>
		/// Sends function 108 with four columns: id, _ninjaId, _fromWpnIdx, _toWpnIdx. Swapping the
		/// from and to arguments would reverse the last two columns with no error raised here.
		/// </summary>
		public void SelectWeapon(uint _id, byte _ninjaId, ulong _fromWpnIdx, ulong _toWpnIdx, bool isReturnRequired = true)
		{
			try
			{
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(4, false);
				
				tbl.FuncId = 108;
				tbl.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.ClientCall;
				
				tbl.AddRecord(new string[] {_id.ToString(), _ninjaId.ToString(), _fromWpnIdx.ToString(), _toWpnIdx.ToString()});
				
				this.BeginSend(tbl);
			}
			catch (Exception e)
			{
				this.Logger("SelectWeapon_Exception:" + e.Message);
				
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(1, true);
				
				tbl.FuncId = 108;
				tbl.Signal = DataFormat.DataSignal.BadRequest;
				
				tbl.SetFieldName(0, "error_info");
				tbl.AddRecord(new string[] {"SelectWeapon_Exception:" + e.Message});
				
				this.CallbackEntry(tbl);
			}
		}
		
		/// <summary>
		/// Sends function 109 with the id as its only column.
		/// </summary>
		public void GetPlayerDetailInfo(uint _id, bool isReturnRequired = true)
		{
			try
			{
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(1, false);
				
				tbl.FuncId = 109;
				tbl.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.ClientCall;
				
				tbl.AddRecord(new string[] {_id.ToString()});
				
				this.BeginSend(tbl);
			}
			catch (Exception e)
			{
				this.Logger("GetPlayerDetailInfo_Exception:" + e.Message);
				
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(1, true);
				
				tbl.FuncId = 109;
				tbl.Signal = DataFormat.DataSignal.BadRequest;
				
				tbl.SetFieldName(0, "error_info");
				tbl.AddRecord(new string[] {"GetPlayerDetailInfo_Exception:" + e.Message});
				
				this.CallbackEntry(tbl);
			}
		}
		
		/// <summary>
		/// Sends function 110, the last id in this file, with only the id. Like every method here
		/// it returns void, so its local failures are reported only through the CallbackEntry call
		/// in its catch.
		/// </summary>
		public void GoodLuckWithFish(uint _id, bool isReturnRequired = true)
		{
			try
			{
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(1, false);
				
				tbl.FuncId = 110;
				tbl.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.ClientCall;
				
				tbl.AddRecord(new string[] {_id.ToString()});
				
				this.BeginSend(tbl);
			}
			catch (Exception e)
			{
				this.Logger("GoodLuckWithFish_Exception:" + e.Message);
				
				DataFormat.Table tbl = new DataFormat.Table();
				tbl.InitTable(1, true);
				
				tbl.FuncId = 110;
				tbl.Signal = DataFormat.DataSignal.BadRequest;
				
				tbl.SetFieldName(0, "error_info");
				tbl.AddRecord(new string[] {"GoodLuckWithFish_Exception:" + e.Message});
				
				this.CallbackEntry(tbl);
			}
		}
	}
}
