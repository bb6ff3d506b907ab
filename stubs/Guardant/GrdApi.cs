// Заглушка API аппаратного ключа защиты (Guardant) для сборки и запуска без устройства.
// Только члены, которые вызывает cl_security. Ключ к ней не подключен: GrdFind всегда
// отвечает кодом ошибки, поэтому ExistKey2012 и WriteKey возвращают false.
using System;

namespace Guardant
{
    public enum GrdE { OK = 0, NotFound = 1 }
    public enum GrdFMR { Local = 1 }
    public enum GrdCHM { SingleThread = 0 }
    [Flags] public enum GrdFM { }
    public enum GrdDT { LPT_HL_Sync = 1 }
    public enum GrdFMM { ALL = 0 }
    public enum GrdFMI { ALL = 0 }
    public enum GrdF { First = 0 }
    public enum GrdLM { PerStation = 0 }
    public enum GrdUAM { }

    public struct Handle
    {
        public IntPtr Address;
    }

    public class FindInfo
    {
    }

    public static class GrdApi
    {
        public static GrdE GrdStartup(GrdFMR remoteMode) { return GrdE.OK; }

        /// <summary>
        /// This stub returns a fixed address of 1 and allocates nothing, unlike the real
        /// GrdCreateHandle, which creates a new handle.
        /// </summary>
        public static Handle GrdCreateHandle(GrdCHM mode) { return new Handle { Address = new IntPtr(1) }; }

        /// <summary>
        /// This stub ignores all four codes, whereas the real call stores them in the handle for
        /// later calls.
        /// </summary>
        public static GrdE GrdSetAccessCodes(Handle hnd, uint pub, uint privRead, uint privWrite, uint master) { return GrdE.OK; }

        public static GrdE GrdSetFindMode(Handle hnd, GrdFMR remoteMode, GrdFM flags, uint prog, uint id, uint sn,
            uint ver, uint mask, GrdDT devTypes, GrdFMM magicCond, GrdFMI idType) { return GrdE.OK; }

        // Ключ не подключен.
        public static GrdE GrdFind(Handle hnd, GrdF mode, out uint id, out FindInfo info)
        {
            id = 0;
            info = new FindInfo();
            return GrdE.NotFound;
        }

        public static GrdE GrdLogin(Handle hnd, int user, GrdLM mode) { return GrdE.NotFound; }

        public static GrdE GrdRead(Handle hnd, GrdUAM address, int length, out byte[] data)
        {
            data = new byte[0];
            return GrdE.NotFound;
        }

        public static GrdE GrdWrite(Handle hnd, GrdUAM address, byte data) { return GrdE.NotFound; }

        public static GrdE GrdCloseHandle(Handle hnd) { return GrdE.OK; }

        public static GrdE GrdCleanup() { return GrdE.OK; }
    }
}
