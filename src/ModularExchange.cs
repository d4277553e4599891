/*
 * Base for a key agreement built on a generator and a modulus. PrepareExchange must run first: it
 * checks both values, then draws a random value and its result against the modulus. StoreSecret
 * later combines the received secret with that same random value. VerifySignature reads a key name
 * from the stored body and checks the signature against the exchange hash with the deriver for
 * that name.
 */
using System;
using System.Text;

internal abstract class ModularExchange : ProtocolBase
{
	protected BigNumber generator;

	protected BigNumber modulus;

	protected byte[] remoteKeyBytes;

	protected byte[] localKeyBytes;

	protected BigNumber exponentResult;

	protected BigNumber sharedSecret;

	protected BigNumber randomValue;

	protected byte[] encryptedBody;

	protected byte[] signature;

	protected abstract int GetMinimumBits();

	protected override bool VerifySignature()
	{
		byte[] exchangeHash = this.__n3967b2897a4bd0e733d60195();
		// The body starts with a 4-byte length and then a UTF-8 name of that length. For example,
		// a length of 7 means the name is bytes 4 to 10.
		uint nameLength = ByteConverter.joa(this.encryptedBody);
		string keyName = Encoding.UTF8.GetString(this.encryptedBody, 4, (int)nameLength);
		ProtocolMessage message = this.lur().ipe().GetKeyDerivers()[keyName](this.encryptedBody);
		this.lur().ipe().SetTag(keyName);
		// The signature check runs only when luv accepts the message.
		return this.luv(message) && message.__n87bbcc8aa5272480f5ad5bab(exchangeHash, this.signature);
	}

	public override void Initialize(Credentials credentials, KeyMaterial keyMaterial)
	{
		base.Initialize(credentials, keyMaterial);
		this.localKeyBytes = keyMaterial.mok();
		this.remoteKeyBytes = this.lur().ioz().mok();
	}

	protected void PrepareExchange()
	{
		if (this.generator.fbp())
		{
			throw new ArgumentNullException("PerformKeyAgreement failed.Input u is null.");
		}
		if (this.modulus.fbp())
		{
			throw new ArgumentNullException("PerformKeyAgreement failed.Input q is null.");
		}
		// The random value gets twice the minimum bits, but never fewer than 1024. For example,
		// 512 gives 1024 and 1024 gives 2048.
		int bits = Math.Max(this.GetMinimumBits() * 2, 1024);
		do
		{
			this.randomValue = BigNumber.fbf(bits);
			this.exponentResult = BigNumber.fcp(this.generator, this.randomValue, this.modulus);
		}
		while (this.exponentResult < 1L || this.exponentResult > this.modulus - 1L);
	}

	protected virtual void StoreSecret(byte[] body, BigNumber secret, byte[] signatureBytes)
	{
		this.sharedSecret = secret;
		this.encryptedBody = body;
		// Depends on randomValue from PrepareExchange.
		this.luu(BigNumber.fcp(secret, this.randomValue, this.modulus));
		this.signature = signatureBytes;
	}
}
