// Replacement for CodeStage Anti-Cheat Toolkit: ObscuredInt (src/ names the namespace in a using line only).
namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredInt
	{
		int m_value;

		public static implicit operator ObscuredInt(int value) { return new ObscuredInt { m_value = value }; }
		public static implicit operator int(ObscuredInt value) { return value.m_value; }
	}
}
