using System;
using System.Runtime.InteropServices;

namespace Lannetra.Components.ElsterFalconDataServer
{
    /// <summary>
    /// The fixed Guid gives COM clients a stable interface identity.
    /// </summary>
    [Guid("97676493-1C08-46D9-8313-859DEA938DC0")]
    public interface IFalconDataServer : IDisposable
    {
        /// <summary>
        /// Call SetDataPath first when a non-registry path is wanted. The certificate members rely
        /// on a successful Initialize.
        /// </summary>
        bool Initialize();

        /// <summary>
        /// Setzt den Datenpfad (wenn er vom Registry-Pfad abweicht) und validiert ihn.
        /// <note>Dies muss vor 'Initialize' und 'SetCertificate' geschehen.</note>
        /// </summary>
        /// <param name="path">Der gewünschte Datenpfad.</param>
        /// <returns><c>true</c> wenn der Datenpfad valide ist, sonst <c>false</c>.</returns>
        bool SetDataPath(string path);

        void SetCertificate(Guid taxCaseId, byte[] certificate, string pin);

        /// <summary>
        /// Returns null when no certificate is stored for the tax case.
        /// </summary>
        Tuple<byte[], string> GetCertificate(Guid taxCaseId);

        void DeleteCertificate(Guid taxCaseId);

        void ClearDatabase();

        int Count { get; }
    }
}
