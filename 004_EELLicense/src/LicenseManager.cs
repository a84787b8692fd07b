/*
 * Runs license activation through native routines and records the outcome in ResultStatus and
 * Message, which start as Free. ActivateOnlyWithDate checks a fixed expiry and reports Beta on
 * success. Activate picks a .eelic file from the user's EEL\License folder under application data
 * and passes it, with the device's addresses, to the native call. Timeout, send error and expiry
 * end in exceptions.
 */
using System;
using System.Linq;
using System.IO;
using System.Text;

namespace EELLicense
{
    public enum ActivationResult : byte
    {
        /// <summary>
        /// Underlying values run from Pro = 0 to Fail = 8 (Trial and BetaTrial follow), and native return codes are cast to this
        /// type, so the members must not be reordered.
        /// </summary>
        Pro,Beta,Dev,Academic,Free,TimeOut,SendError,Expired,Fail,Trial,BetaTrial
    }
 
    public class LicenseManager
    {
        public ActivationResult ResultStatus { get; set; }
        public string Message { get; set; }
        public LicenseManager()
        {
            ResultStatus = ActivationResult.Free;
            Message = "ライセンス認証処理は行われていません。";
        }

        public void ActivateOnlyWithDate()
        {
            int year = 2024;
            int month = 12;
            int day = 31;
            // Any code other than TimeOut, SendError or Expired, Fail included, falls to the
            // default branch and counts as success.
            ActivationResult resultCode = (ActivationResult)NativeMethods.activate_only_by_date(year, month, day);
            switch (resultCode)
            {
                case ActivationResult.TimeOut:
                    throw new Exception("サーバーの接続がタイムアウトになりました。");
                case ActivationResult.SendError:
                    throw new Exception("有効期限の確認ができません。ネットワークが利用可能か確認してください。");
                case ActivationResult.Expired:
                    throw new Exception($"有効期限が切れています。有効期限は{year}年{month}月{day}日です。");
                default:
                    Message = $"有効期限の認証が完了しました。有効期限は{year}年{month}月{day}日です。";
                    ResultStatus = ActivationResult.Beta;
                    return;
            }
        }
        
        public unsafe void Activate() {
            string directoryPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"EEL\License");
            var files = Directory.GetFiles(directoryPath,"*.eelic");
            string licenseFilename = Path.Combine(directoryPath,  @"license.eelic");
            if (files.Length == 0) {
                ResultStatus = ActivationResult.Free;
                Message = "ライセンスファイルが存在しません。";
                return;
            }
            else if (files.Length == 1)
            {
                licenseFilename = files[0];
            }
            else if (files.Count() == 2)
            {
                // With two files, the one whose name does not start with "license" is used, e.g.
                // license.eelic and pro.eelic yield pro.eelic.
                licenseFilename = files.FirstOrDefault(x => !Path.GetFileName(x).StartsWith("license"));
            }
            else
            {
                throw new Exception("ライセンスファイルが3つ以上存在します。不要なライセンスファイルを削除してください。");
            }
            // Addresses are joined with '*' into one UTF-8 buffer, e.g.
            // "001122334455*66778899AABB". Neither buffer gets a terminator, so explicit lengths
            // go to the native side.
            byte[] macAddress = Encoding.UTF8.GetBytes(string.Join("*", DeviceInfo.GetPhysicalAdressListOnCurrentComputer()));
            byte[] licenseFile = Encoding.UTF8.GetBytes(licenseFilename);
            ActivationResult resultCode = ActivationResult.Free;
            // fixed pins both arrays so the garbage collector cannot move them while native code
            // reads through the pointers.
            fixed (byte* licenseFilePtr = licenseFile, macAddressPtr = macAddress)
            {                
                resultCode = (ActivationResult)NativeMethods.activate(licenseFilePtr, licenseFile.Length, macAddressPtr, macAddress.Length);
                // ResultStatus is set before the switch, so it already holds TimeOut, SendError or
                // Expired when those cases throw.
                ResultStatus = resultCode;
            }
            switch (resultCode)
            {
                // Fail does not throw; it only sets a message saying the MAC address did not match
                // and the free edition will run.
                case ActivationResult.Fail:
                    Message = "認証に失敗しました。MACアドレスが一致しません。FREE版で動作します。";
                    break;
                case ActivationResult.TimeOut:
                    throw new Exception("サーバーの接続がタイムアウトになりました。");                 
                case ActivationResult.SendError:
                    throw new Exception("有効期限の確認ができません。ネットワークが利用可能か確認してください。");                 
                case ActivationResult.Expired:
                    throw new Exception("アドオンの有効期限が切れています。");
                default:
                    Message = "認証が正常に完了しました。";
                    break;
            }
        }
    }
}
