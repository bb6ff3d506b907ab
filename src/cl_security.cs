/*
 * Works with a local Guardant hardware key through `GrdApi`. Both methods run the same session:
 * startup, handle, access codes, find mode, first key found, then login. They then read three
 * memory cells to decide who owns the key. `ExistKey2012` only reads, while `WriteKey` first sets
 * bit 0 of the access cell and writes `val` into the `AdrKeyK1` cell before reading back. Each
 * returns the found key's ID in hex through `KeyID` and sets `KeyNameProg` from the first byte of
 * the code cell.
 */
using System;
using System.Linq;
using Guardant;
using System.Windows.Forms;

namespace FuelUpCalnolio
{
    class cl_security
    {
        #region Коды доступа и адреса ключа

        private const uint CodePublic = 0x00000000;
        private const uint CodePrivateRead = 0x00000000;
        private const uint CodeCheck = 0x00000000;
        private const uint CodePrivateWrite = 0x00000000;
        private const uint CodeMaster = 0x00000000;

        /// <summary>
        /// Addresses in the key's memory, passed to the read and write calls as `GrdUAM` values.
        /// </summary>
        private const GrdUAM AdrAccess = (GrdUAM)9;
        private const GrdUAM AdrCodeK = (GrdUAM)10;
        private const GrdUAM AdrKeyK1 = (GrdUAM)102;

        #endregion

        #region Old key
        /// <summary>
        /// Set only when all three reads return enough bytes and the code byte is one of the listed
        /// values; otherwise it keeps its previous text.
        /// </summary>
        public string KeyNameProg = "";
        public bool ExistKey2012(out string KeyID)
        {
            KeyID = "";
            bool ok = false;

            // ***************** GrdStartup
            GrdE rc;
            Handle Hnd = new Handle();
            rc = GrdApi.GrdStartup(GrdFMR.Local); // grdfmrLocal == GRD + RDT
            if (rc != GrdE.OK)
                return false;

            // ***************** GrdCreateHandle
            Hnd = GrdApi.GrdCreateHandle(GrdCHM.SingleThread);
            if (Hnd.Address == IntPtr.Zero)
                return false;

            // ***************** GrdSetAccessCodes
            rc = GrdApi.GrdSetAccessCodes(Hnd, CodePublic, CodePrivateRead, CodeCheck, CodeMaster);
            if (rc != GrdE.OK)
                return false;

            // ***************** GrdSetFindMode
            GrdFM flFM = 0;
            uint nProg = 0;
            uint nID = 0;
            uint nSN = 0;
            uint nVer = 0;
            uint nMask = 0;
            // Search filter: the zero values and ALL match any program, id, serial and version,
            // and the device type is the only setting that narrows the search.
            GrdDT nDevTypes = GrdDT.LPT_HL_Sync;
            GrdFMM nMagicCond = GrdFMM.ALL;
            GrdFMI nIDType = GrdFMI.ALL;

            rc = GrdApi.GrdSetFindMode(Hnd, GrdFMR.Local, flFM,
                                        nProg, nID,
                                        nSN, nVer, nMask,
                                        nDevTypes, nMagicCond, nIDType);

            if (rc != GrdE.OK)
                return false;

            // ***************** GrdFind
            FindInfo fnd = new FindInfo();
            // Takes the first key found, and `nID` receives its ID.
            rc = GrdApi.GrdFind(Hnd, GrdF.First, out nID, out fnd);

            if (rc != GrdE.OK)
            {
                rc = GrdApi.GrdCloseHandle(Hnd);
                if (rc != GrdE.OK)
                    return false;
                rc = GrdApi.GrdCleanup();
                return false;

            }
            // Formats the ID as uppercase hex; ID 305419896 gives "12345678".
            KeyID = nID.ToString("X");

            // ***************** GrdLogin
            int nUser = 0;
            // Login must succeed before the memory reads; if it fails, the method returns false.
            rc = GrdApi.GrdLogin(Hnd, nUser, GrdLM.PerStation); //выполнить аутентификацию в  защитном модуле

            if (rc != GrdE.OK)
                return false;

            #region Работа с ключом
            {
                // *****************GrdRead

                byte[] CodeK;
                // The return codes of these reads are overwritten without being checked; only the
                // array lengths below decide whether the values are used.
                rc = GrdApi.GrdRead(Hnd, AdrCodeK, 4, out CodeK);

                byte[] KeyK1;
                rc = GrdApi.GrdRead(Hnd, AdrKeyK1, 1, out KeyK1);

                byte[] AccessKeyDop;
                rc = GrdApi.GrdRead(Hnd, AdrAccess, 1, out AccessKeyDop);

                //Определение владельца
                if ((CodeK.Length >= 4) && (KeyK1.Length >= 1) && (AccessKeyDop.Length >= 1))
                {
                    // Only the first byte of the 4-byte code cell picks the owner, and only 101
                    // can return true. Either a `KeyK1` byte of 101 or bit 0 of the access byte is
                    // enough, and when both hold the suffix is appended twice.
                    switch (CodeK[0])
                    {
                        case (byte)101://FuelUP АСУ
                            this.KeyNameProg = "АСУ Нордис";
                            if (KeyK1[0] == 101)
                            {
                                this.KeyNameProg += "(ПС FuelUp/Нордис)";
                                ok = true;
                            }
                            if ((AccessKeyDop[0] & 1) == 1)
                            {
                                this.KeyNameProg += "(ПС FuelUp/Нордис)";
                                ok = true;
                            }
                            break;
                        case 102:
                            this.KeyNameProg = "Центральный офис Нордис";
                           
                            break;
                        case 99:
                            this.KeyNameProg = "ККС";
                            break;
                        case (byte)(104):
                            this.KeyNameProg = "Генератор отчетов АСУ Нордис";
                            break;
                        case (byte)(105):
                            this.KeyNameProg = "Дополнительное рабочее место Центральный офис Нордис";
                            break;
                    }
                }

                // Failures in close or cleanup do not change the result; `ok` is returned on every
                // path from here.
                rc = GrdApi.GrdCloseHandle(Hnd);
                if (rc != GrdE.OK)
                { return ok; }

                rc = GrdApi.GrdCleanup();
                if (rc != GrdE.OK)
                { return ok; }

                return ok;


            }
            #endregion
        }

        #endregion

        #region new key

        public bool WriteKey(out string KeyID, byte val)
        {
 
           KeyID="";
           bool ok = false;

           // ***************** GrdStartup
           GrdE rc;
           Handle Hnd = new Handle();
           rc = GrdApi.GrdStartup(GrdFMR.Local); // grdfmrLocal == GRD + RDT
           if (rc != GrdE.OK)
               return false;

           // ***************** GrdCreateHandle
           Hnd = GrdApi.GrdCreateHandle(GrdCHM.SingleThread);
           if (Hnd.Address == IntPtr.Zero)
               return false;

           // ***************** GrdSetAccessCodes
           rc = GrdApi.GrdSetAccessCodes(Hnd, CodePublic, CodePrivateRead, CodePrivateWrite, CodeMaster);
           if (rc != GrdE.OK)
               return false;
           
           // ***************** GrdSetFindMode
           GrdFM flFM = 0;
           uint nProg = 0;
           uint nID = 0;
           uint nSN = 0;
           uint nVer = 0;
           uint nMask = 0;
           GrdDT nDevTypes = GrdDT.LPT_HL_Sync;
           GrdFMM nMagicCond = GrdFMM.ALL;
           GrdFMI nIDType = GrdFMI.ALL;

           rc = GrdApi.GrdSetFindMode(Hnd, GrdFMR.Local, flFM,
                                       nProg, nID,
                                       nSN, nVer, nMask,
                                       nDevTypes, nMagicCond, nIDType);

           if (rc != GrdE.OK)
               return false;

           // ***************** GrdFind
           FindInfo fnd = new FindInfo();
           rc = GrdApi.GrdFind(Hnd, GrdF.First, out nID, out fnd);

           if (rc != GrdE.OK)
           {
               rc = GrdApi.GrdCloseHandle(Hnd);
               if (rc != GrdE.OK)
                   return false;
               rc = GrdApi.GrdCleanup();
               return false;

           }
           KeyID = nID.ToString("X");

           // ***************** GrdLogin
           int nUser = 0;
           rc = GrdApi.GrdLogin(Hnd, nUser, GrdLM.PerStation); //выполнить аутентификацию в  защитном модуле

           if (rc != GrdE.OK)
               return false;

           #region Работа с ключом
           {
               // *****************GrdWrite

               byte[] AccessKeyDop;
               rc = GrdApi.GrdRead(Hnd, AdrAccess, 1, out AccessKeyDop);
              
               // Sets bit 0 of the access byte: an odd value stays as it is and an even value
               // gains 1, so 6 becomes 7 and 7 stays 7.
               if (AccessKeyDop.Length >= 1)
               {
                   byte maskac = AccessKeyDop[0];
                   if ((maskac & 1) == 1)
                   {
                   }
                   else
                   {
                       maskac += 1;
                   }
                   rc = GrdApi.GrdWrite(Hnd, AdrAccess, maskac);
               }
               // Writes `val` into the `AdrKeyK1` cell; a value of 101 makes the check below pass
               // on its own when the owner code is 101.
               rc = GrdApi.GrdWrite(Hnd, AdrKeyK1, val);

               // *****************GrdRead

               byte[] CodeK;
               // Reads the cells back after writing, so the result reflects what the key now holds
               // rather than what was sent.
               rc = GrdApi.GrdRead(Hnd, AdrCodeK, 4, out CodeK);
               byte[] KeyK1;
               rc = GrdApi.GrdRead(Hnd, AdrKeyK1, 1, out KeyK1);
               byte[] AccessKey;
               rc = GrdApi.GrdRead(Hnd, AdrAccess, 1, out AccessKey);

               if ((CodeK.Length >= 4) && (KeyK1.Length >= 1) && (AccessKey.Length >= 1) )
               {
                   switch (CodeK[0])
                   {
                       case (byte)101://FuelUP АСУ
                           this.KeyNameProg = "АСУ Нордис";
                           if (KeyK1[0] == 101)
                           {
                               this.KeyNameProg += "(ПС FuelUp/Нордис)";
                               ok = true;
                           }

                           if ((AccessKey[0] & 1) == 1)
                           {
                               this.KeyNameProg += "(ПС FuelUp/Нордис)";
                               ok = true;
                           }
                           break;
                       case 102:
                           this.KeyNameProg = "Центральный офис Нордис";
                           break;
                       case 99:
                           this.KeyNameProg = "ККС";
                           break;
                       case (byte)(104):
                           this.KeyNameProg = "Генератор отчетов АСУ Нордис";
                        
                           break;
                       case (byte)(105):
                           this.KeyNameProg = "Дополнительное рабочее место Центральный офис Нордис";
                           break;
                   }
               }

               rc = GrdApi.GrdCloseHandle(Hnd);
               if (rc != GrdE.OK)
               { return ok; }

               rc = GrdApi.GrdCleanup();
               if (rc != GrdE.OK)
               { return ok; }

               return ok;


           }
           #endregion


        }



        #endregion



    }
}
