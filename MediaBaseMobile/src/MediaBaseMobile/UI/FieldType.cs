/*
 * Names seven field kinds, such as EMail, Date and Separator.
 */
using System;
using MediaBase.BusinessObjects;

namespace MediaBaseMobile.UI
{
	public enum FieldType
	{
		Entry,
		EMail,
		User,
		String,
		Int,
		Date,
		Separator,
	}
}
