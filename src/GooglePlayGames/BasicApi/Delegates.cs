/*
 * Declares two callback types: a byte-array transformer whose flag chooses encrypting or
 * decrypting, and a handler for received invitations.
 */
using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames.BasicApi
{
    public delegate byte[] BufferEncrypter(bool encrypt, byte[] data);

    public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);
}
