// Stand-in for the Unity engine (UnityEngine), not the product: Animator, the state played and the parameters (nothing moves).
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        static uint[] s_crcTable;

        [SerializeField] RuntimeAnimatorController m_Controller;
        readonly Dictionary<int, bool> _bools = new Dictionary<int, bool>();
        int _stateHash;
        float _normalizedTime;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set { m_Controller = value; }
        }

        public float speed { get; set; } = 1f;

        /// <summary>The CRC-32 of the name, as an int.</summary>
        public static int StringToHash(string name)
        {
            if (s_crcTable == null)
            {
                s_crcTable = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    s_crcTable[n] = c;
                }
            }
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(name)) crc = s_crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return (int)(crc ^ 0xFFFFFFFFu);
        }

        public void Play(string stateName) => Play(StringToHash(stateName), -1, float.NegativeInfinity);
        public void Play(string stateName, int layer) => Play(StringToHash(stateName), layer, float.NegativeInfinity);
        public void Play(string stateName, int layer, float normalizedTime) => Play(StringToHash(stateName), layer, normalizedTime);
        public void Play(int stateNameHash) => Play(stateNameHash, -1, float.NegativeInfinity);
        public void Play(int stateNameHash, int layer) => Play(stateNameHash, layer, float.NegativeInfinity);

        /// <summary>
        /// Enters the state at normalizedTime; with no time given, a new state starts at 0 and the current
        /// state goes on where it is.
        /// </summary>
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (stateNameHash != _stateHash) _normalizedTime = 0f;
            }
            else
            {
                _normalizedTime = normalizedTime;
            }
            _stateHash = stateNameHash;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(_stateHash, _normalizedTime);
        }

        public void SetBool(string name, bool value) => _bools[StringToHash(name)] = value;
    }
}
