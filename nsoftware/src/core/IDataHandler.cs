using nsoftware.core.j2cs;
namespace nsoftware.core {
    /// <summary>
    /// Implementers must supply all six members, including four Handle overloads told apart only by
    /// parameter types.
    /// </summary>
    internal interface IDataHandler
    {
        void Handle (int A_0, JString A_1);
        void Handle (JString A_0, int A_1, JString A_2);
        void Handle (byte[] A_0, bool A_1);
        void HandleStart (int A_0, JString A_1);
        void HandleEnd (int A_0, JString A_1);
        void Handle ();
    }
}
