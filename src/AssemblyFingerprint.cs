/*
 * Builds a 64-bit identity value from the executing assembly's public key token, simple name, this
 * class's metadata token and a seed from ModuleSeedB, and keeps it in a shared FingerprintCache
 * under a lock. The entry method returns 0 unless it is called from this same assembly and a stack
 * check finds that frame three levels up is declared in this assembly. The first call that passes
 * these checks mixes the bytes with shift-add-xor rounds, xors in a fixed constant and stores the
 * result. Later calls reuse the stored value.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

/// <summary>
/// Computes an identity hash of this assembly.
/// </summary>
internal static partial class AssemblyFingerprint
{
	/// <summary>
	/// Caches the computed identity.
	/// </summary>
	private static FingerprintCache _hash = new FingerprintCache();

	/// <summary>
	/// Gets the identity derived from this assembly.
	/// </summary>
	/// <returns>Identity tied to the assembly, or 0 when called from elsewhere.</returns>
	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static long ComputeAssemblyFingerprint()
	{
		// NoInlining keeps this method as its own stack frame, so GetCallingAssembly reports the
		// real caller.
		if (Assembly.GetCallingAssembly() != typeof (AssemblyFingerprint).Assembly
			|| !_tamperResistance()
			)
		{
			return 0;
		}

		// Serializes the first computation so concurrent callers see a single stored value.
		lock (_hash)
		{
			long _identity = _hash.GetValue();

			// Zero means "not yet computed", because the cache is constructed holding 0; a result
			// that happened to be 0 would be recomputed on each call.
			if (0 == _identity)
			{
				Assembly a = Assembly.GetExecutingAssembly();
				List<byte> private_input = new List<byte>();

				AssemblyName aname;
				try
				{
					aname = a.GetName();
				}
				catch
				{
					// If GetName throws, the name is parsed from FullName instead.
					aname = new AssemblyName(a.FullName);
				}

				byte[] token = aname.GetPublicKeyToken();
				// An empty token is treated like null and contributes no bytes.
				if (null != token && 0 == token.Length)
				{
					token = null;
				}

				if (null != token)
				{
					private_input.AddRange(token);
				}

				// Combine the bytes of the name.
				private_input.AddRange(Encoding.Unicode.GetBytes(aname.Name));

				int typeToken = _getTypeToken(typeof (AssemblyFingerprint));
				int methodToken = ModuleSeedB.GetSeed();

				// The two tokens are interleaved byte by byte, for example type token 0x02000005
				// adds 0x05, 0x00, 0x00 and 0x02 at the even positions.
				private_input.Add((byte) typeToken);
				private_input.Add((byte) (methodToken >> 24));
				private_input.Add((byte) (typeToken >> 8));
				private_input.Add((byte) methodToken);
				private_input.Add((byte) (typeToken >> 16));
				private_input.Add((byte) (methodToken >> 8));
				private_input.Add((byte) (typeToken >> 24));
				private_input.Add((byte) (methodToken >> 16));

				int length = private_input.Count;

				ulong result = 0;
				// Input bytes are cleared as they are consumed; a single byte 1 gives 1, then
				// 0x100001, then 0x100101.
				for (int i = 0; i != length; i++)
				{
					result += private_input[i];
					result += result << 20;
					result ^= result >> 12;
					private_input[i] = (byte) 0;
				}
				result = result + (result << 6);
				result = result ^ (result >> 22);
				result = result + (result << 30);

				_identity = (long) result;
				_identity ^= -3840525162195969575L;

				_hash.SetValue(_identity);
			}
			return _identity;
		}
	}

	/// <summary>
	/// Attempt to make some detection of tamper resistance. It's not definitive. Only to thwart unnamed hobbyists.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	private static bool _tamperResistance()
	{
		if (!_hasDebugger())
		{
			return false;
		}
		return true;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private static bool _hasDebugger()
	{
		StackTrace callStack = new StackTrace();
		// Frame 0 is this method, 1 is _tamperResistance and 2 is ComputeAssemblyFingerprint, so
		// frame 3 is its caller.
		StackFrame frame = callStack.GetFrame(3);
		MethodBase method = (null != frame ? frame.GetMethod() : null);
		Type type = (null != method ? method.DeclaringType : null);
		if (type == typeof (System.RuntimeMethodHandle))
		{
			return false;
		}

		if (null == type)
		{
			return false;
		}
		if (type.Assembly != typeof (AssemblyFingerprint).Assembly)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Get the raw type identifier, the metadata token.
	/// </summary>
	private static int _getTypeToken(Type t)
	{
		Type type = t;
		return type.MetadataToken;
	}

	private sealed partial class FingerprintCache
	{
		private int _value;

		private int _token;

		internal FingerprintCache()
		{
			SetValue(0L);
		}
	}

	private sealed class TokenValidator
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int ComputeToken()
		{
			// Folds metadata tokens of nested seed types and a seed value into one int through
			// TokenCombiner.
			return TokenCombiner.Combine(_getTypeToken(typeof (TokenValidator)),
				TokenCombiner.Mix(TokenCombiner.Join(_getTypeToken(typeof (ModuleSeedA)), _getTypeToken(typeof (ModuleSeedB))),
					TokenCombiner.Mix(_getTypeToken(typeof (ModuleSeedC)) ^ ~unchecked(-~-(-~~-~1317396211)),
						ModuleSeedA.GetSeed())));
		}
	}
}
