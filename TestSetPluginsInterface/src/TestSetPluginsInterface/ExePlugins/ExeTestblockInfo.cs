/*
 * Wraps an ExeXmlTestblock as a data-contract TestBlockInfo, forwarding Name and Description to
 * the wrapped object so both are read from and written to one place.
 */
using System;
using System.Runtime.Serialization;

namespace TestSetPluginsInterface.ExePlugins
{
	[DataContract(Namespace = "http://namespaces.pets.intel.com")]
	public class ExeTestblockInfo: TestBlockInfo
	{
		public ExeTestblockInfo(ExeXmlTestblock testblock)
		{
			this.Info = testblock;
			this.Type = null;
		}

		public ExeTestblockInfo()
			: this(new ExeXmlTestblock())
		{
		}

		[DataMember]
		public virtual ExeXmlTestblock Info { get; set; }

		[DataMember]
		public override string Name
		{
			get{ return this.Info.Name; }
			set { this.Info.Name = value; }
		}

		[DataMember]
		public override string Description
		{
			get { return this.Info.Description; }
			set
			{
				// Creates an empty Info when none is set, so Description can be assigned before
				// Info exists.
				if (this.Info == null)
				{
					this.Info = new ExeXmlTestblock();
				}
				this.Info.Description = value;
			}
		}
	}
}
