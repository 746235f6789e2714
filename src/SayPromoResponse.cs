/*
 * Serializable container for an array of promo response lines.
 */
using System;

[Serializable]
class SayPromoResponse
{
	public SayPromoResponseLine[] lines;
}
