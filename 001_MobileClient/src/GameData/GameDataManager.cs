/*
 * Returns raw game-data bytes, either from a file under StreamingAssets or from a TextAsset loaded
 * through Resources.
 */
using UnityEngine;
using System.IO;
using System;
namespace GameData
{
	public class GameDataManager
	{
		public static byte[]ReadGameData(string path)
		{
			string file = Application.streamingAssetsPath + "/" + path;
			return GetFileContent (file);


		}
		/// <summary>
		/// 通过一个地址，从TextAsset的Bytes中读取数据
		/// </summary>
		/// <returns>The game data by text asset by path.</returns>
		/// <param name="path">目标文件路径</param>

		public static byte[]ReadGameDataByTextAssetByPath(string path)
		{
			// Resources.Load takes a path relative to a Resources folder, without the file
			// extension.
			TextAsset textAsset = Resources.Load<TextAsset> (path);
			return textAsset.bytes;

		}

		private static byte[] GetFileContent(string path)
		{
			// The stream is opened before the try, so a missing file throws to the caller. An
			// error while reading returns null instead, and the finally block still closes the
			// stream.
			FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
			try
			{
				byte[] result = new byte[fileStream.Length];
				fileStream.Read(result, 0, (int)fileStream.Length);
				
				return result;
			}
			catch (Exception e)
			{
				Debug.Log(e.Message);
				return null;
			}
			finally
			{
				fileStream.Close();
				fileStream.Dispose();
			}
		}
	}

}
