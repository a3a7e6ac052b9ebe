/*
 * Reads and writes UTF-8 text files under Unity's persistentDataPath, optionally inside one
 * subfolder. Each file method builds its path the same way: the base from GetFilePath, then
 * "/subFolder" when that is non-empty, then "/fileName". WriteFile creates the directory first and
 * overwrites the file, while ReadFile checks that the file exists, reads its full length into a
 * buffer and decodes it. The class holds no fields, so the calls can be made in any order.
 */
using UnityEngine;
using System.IO;
using System;
using System.Text;

namespace Project.Common
{
    /// <summary>
    /// ファイル読み書き処理
    /// </summary>
	public sealed class FileIO
    {
        /// <summary>
        /// Only logs, because there is no state to set up.
        /// </summary>
        public void Init()
        {
            Debug.Log("FileIO 初期化");
        }

        public void Release()
        {
            Debug.Log("FileIO 解放");
        }

        /// <summary>
        /// ファイル書き込み
        /// </summary>
        /// <param name="subFolder">フォルダ名</param>
        /// <param name="fileName">ファイル名</param>
        /// <param name="data">文字列データ</param>
        public void WriteFile(string subFolder, string fileName, string data)
        {
            // ファイルパス取得
            string filePath = GetFilePath();

            // サブフォルダがある場合はパス追加
            if (!string.IsNullOrEmpty(subFolder))
            {
                // For example, base "P" with subFolder "save" gives "P/save", while null or ""
                // keeps the file directly under the base.
                filePath += "/" + subFolder;
            }

            // ディレクトリがなかったら生成
            CreateDirectory(filePath);

            // セーブファイルパス生成
            string savePath = filePath + "/" + fileName;

            Debug.Log("save：" + savePath);

            // saveの文字列をバイト配列に変換
            byte[] byteData = Encoding.UTF8.GetBytes(data);

            // The logged size counts UTF-8 bytes, not characters: "あ" is 3 bytes, so the number
            // can be larger than data.Length.
            Debug.Log("セーブファイルサイズ：" + byteData.Length);

            // GetBytes runs outside this try, so null data throws to the caller. Open and write
            // errors are only logged, and the void return gives the caller no failure signal.
            try
            {
                // FileMode.Create truncates an existing file, so a shorter save leaves none of the
                // old bytes at the end.
                using (FileStream stream = new FileStream(savePath, FileMode.Create, FileAccess.ReadWrite))
                {
                    // ファイル書き込み
                    stream.Write(byteData, 0, byteData.Length);
                }
            }
            catch (Exception e)
            {
                Debug.LogError("error : " + e.Message);
            }
        }

        /// <summary>
        /// ファイル読み込み
        /// </summary>
        /// <param name="subFolder">サブフォルダ名</param>
        /// <param name="fileName">ファイル名</param>
        /// <param name="data">データ取得文字列参照</param>
        /// <returns>成功フラグ</returns>
        public bool ReadFile(string subFolder, string fileName, out string data)
        {
            // 外の変数に値を返す場合は最初に初期化しておく
            // ※初期化しないと下のreturn数分エラーがでます
            data = "";

            // ファイルパス取得
            string filePath = GetFilePath();

            // サブフォルダがある場合はパス追加
            if (!string.IsNullOrEmpty(subFolder))
            {
                // Uses the same path rule as WriteFile, but no directory is created when reading.
                filePath += "/" + subFolder;
            }

            // セーブファイルパス生成
            string savePath = filePath + "/" + fileName;

            Debug.Log("load：" + savePath);

            bool isSuccess = true;
            byte[] bytes = null;

            // 情報格納先生成
            FileInfo fileInfo = new FileInfo(savePath);

            // ファイルの存在チェック
            if (!fileInfo.Exists)
            {
                // data is already "", so a missing file gives false with an empty string.
                Debug.Log("error : ファイルが存在しない");
                return false;
            }

            // The buffer is sized to the file's current length, so a 12-byte file gives a 12-byte
            // buffer.
            bytes = new byte[fileInfo.Length];

            try
            {
                using (FileStream stream = new FileStream(savePath, FileMode.Open, FileAccess.Read))
                {
                    // ファイル読み込み
                    stream.Read(bytes, 0, bytes.Length);
                }
            }
            catch (Exception e)
            {
                Debug.LogError("error : " + e.Message);
                // Open or read errors set the flag instead of returning inside the catch, and the
                // check below handles them.
                isSuccess = false;
            }

            // On failure data stays "", as set at the top.
            if (!isSuccess) { return false; }

            // バイナリファイルを読み込んだ数値を文字列に変換する
            data = Encoding.UTF8.GetString(bytes);

            // Always true here, because every false path has already returned.
            return isSuccess;
        }

        /// <summary>
        /// 指定したパスにファイルが存在するか
        /// </summary>
        public bool ExistsFile(string subFolder, string fileName)
        {
            // ファイルパス取得
            string filePath = GetFilePath();

            // サブフォルダがある場合はパス追加
            if (!string.IsNullOrEmpty(subFolder))
            {
                filePath += "/" + subFolder;
            }

            // セーブファイルパス生成
            string savePath = filePath + "/" + fileName;

            Debug.Log("existsFile：" + savePath);

            // File.Exists returns false for a directory or an invalid path rather than throwing.
            return File.Exists(savePath);
        }

        #region private
        /// <summary>
        /// ディレクトリがなかったら作成する
        /// </summary>
        /// <param name="path">ディレクトリ作成をするパス</param>
        private void CreateDirectory(string path)
        {
            // The check skips the call when the folder is already there. Directory.CreateDirectory
            // also builds any missing parent folders.
            if (Directory.Exists(path))
            {
                return;
            }

            // フォルダが存在していない場合
            Directory.CreateDirectory(path);
        }

        /// <summary>
        /// パス保存先取得
        /// 端末によって変わります
        /// </summary>
        /// <returns>端末毎のファイルパス</returns>
        public string GetFilePath()
        {
            // Public even though it sits in the private region. The folder differs by platform, so
            // all three file methods depend on it.
            return UnityEngine.Application.persistentDataPath;
        }
        #endregion private
    }
}
