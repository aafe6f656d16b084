// Stand-in for Netcode for GameObjects' NetworkTransform and NetworkAnimator: who may commit
// changes, nothing is sent.
namespace Unity.Netcode.Components
{
    public class NetworkTransform : NetworkBehaviour
    {
        public bool CanCommitToTransform => OnIsServerAuthoritative() ? IsServer : IsOwner;

        protected virtual bool OnIsServerAuthoritative()
        {
            return true;
        }
    }

    public class NetworkAnimator : NetworkBehaviour
    {
        public bool CanCommitToAnimator => OnIsServerAuthoritative() ? IsServer : IsOwner;

        protected virtual bool OnIsServerAuthoritative()
        {
            return true;
        }
    }
}
