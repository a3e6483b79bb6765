/*
 * Reads and writes the SUT repository as XML, and checks its entries. Loading first scans the
 * file's EntityType elements to find the concrete entity types and registers them as element
 * overrides for the AllEntities member. It then deserializes a temporary ConfigRepository, checks
 * names and host addresses against the live repository, and merges in the entities whose names are
 * not already present. Saving builds the same kind of overrides from the entities' runtime types
 * and encrypts user passwords in place only for the duration of the write. Passwords are found by
 * reflection: the first UserCollection-typed property of each block, plus the OS user list of the
 * system block.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Xml;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Utils;
using Utils.Exceptions;
using AMT_SW_GUI;
using ConfigCore.DataStructure.Info;
using ConfigCore.DataStructure.Entiteis;
using ConfigCore.DataStructure.Blocks;
using log4net;

namespace ConfigCore.ConfigEngine
{
	public static class ConfigXmlUtils
	{
		/// <summary>
		/// Logger shared by all the static helpers; set once in the static constructor.
		/// </summary>
		private static readonly ILog _debugLog;

		static ConfigXmlUtils()
		{
			_debugLog = LogManager.GetLogger(typeof(ConfigXmlUtils));
		}

		/// <summary>
		/// Throws when the network has no default entry or its address is rejected by
		/// ValidateIpHostName. The message has two lines: the specific problem, which is an empty
		/// address or the invalid value quoted, and then the general rule, both naming the owner
		/// given by the caller, such as "Host".
		/// </summary>
		private static void ValidateAddress(Networks network, string owner)
		{
			if (!network.HasDefault || !ValidateIpHostName(network.Default.Address))
			{
				StringBuilder exceptionMessage = new StringBuilder();

				if (!network.HasDefault)
				{
					exceptionMessage.AppendFormat("The SUT {0} Address is empty.\r\n", owner);
				}
				else
				{
					exceptionMessage.AppendFormat("The SUT {0} Address ({1}) is invalid.\r\n", owner, network.Default.Address);
				}
				
				exceptionMessage.AppendFormat("SUT {0} Address must be non empty, valid, IP or FQDN\r\n", owner);
				
				throw new Exception(exceptionMessage.ToString());
			}
		}

		/// <summary>
		/// Loads a whole SUT file into a new repository. A missing file throws
		/// FileNotFoundException before the try, so that error reaches the caller. Any later
		/// failure is logged and then swallowed by the outer catch, which leaves sutRep null, so
		/// callers must test for null to detect a bad file.
		/// </summary>
		private static void LoadFile(string filename, out ConfigRepository sutRep)
		{
			if (_debugLog.IsInfoEnabled)
			{
				_debugLog.InfoFormat("Trying to load SUT File: {0}", filename);
			}

			if (!File.Exists(filename))
			{
				if (_debugLog.IsErrorEnabled)
				{
					_debugLog.Error("SUT file does not exists");
				}

				sutRep = null;
				throw new FileNotFoundException(String.Format("Could not find SUTs file: {0}\r\nPlease use the GUI first, and create a SUT(s)", filename));
			}

			try
			{
				// The override must exist before the serializer is built, because AllEntities
				// holds entities whose concrete types are known only from the file itself.
				XmlAttributes xmlAttrs = GetAllEntitiesTypeFromXml(filename);				
				XmlAttributeOverrides xmlOverrides = new XmlAttributeOverrides();
				xmlOverrides.Add(typeof(ConfigRepository), "AllEntities", xmlAttrs);
				XmlSerializer deserializer = new XmlSerializer(typeof(ConfigRepository), xmlOverrides);

				using (TextReader readTextReader = new StreamReader(filename))
				{
					try
					{
						_debugLog.Debug("Trying to Deserialize SUT file");

						// A null XmlResolver stops the reader from resolving external resources
						// such as DTDs or external entities referenced by the file.
						using (XmlReader reader = XmlReader.Create(readTextReader, new XmlReaderSettings { XmlResolver = null }))
						{
							sutRep = (ConfigRepository)deserializer.Deserialize(reader);
						}

						// Runs after deserialization so each entity's block collection reflects
						// the freshly deserialized data.
						sutRep.RefreshBlocksCollectionOnAllEntities();
						_debugLog.Debug("Deserialize SUT File is done successful");
					}
					catch(Exception exception)
					{
						_debugLog.ErrorFormat("Loading SUT File Fail: Message={0},Source={1}", exception.Message, exception.Source);
						// Rethrows only so the outer catch can null the output; the failure is not
						// passed on to the caller.
						throw;
					}
				}
			}
			catch
			{
				sutRep = null;
			}
		}

		/// <summary>
		/// Builds one XmlElementAttribute per distinct entity type named in the file's EntityType
		/// elements. Each text is cut to its first two comma-separated parts, the type name and the
		/// assembly name; version, culture and key token are dropped. For example,
		/// "A.B.TouchEntity, Sut, Version=..." becomes "A.B.TouchEntity, Sut", which is resolved
		/// with Type.GetType. The element name is the type's short name, such as TouchEntity.
		/// </summary>
		private static XmlAttributes GetAllEntitiesTypeFromXml(string filePath)
		{
			StreamReader reader = null;
			XmlReader xmlReader = null;

			try
			{
				reader = new StreamReader(filePath);
				xmlReader = XmlReader.Create(reader, new XmlReaderSettings { XmlResolver = null });
				XmlDocument document = new XmlDocument { XmlResolver = null };
				document.Load(xmlReader);
				XmlNodeList nodes = document.GetElementsByTagName("EntityType");

				XmlAttributes xmlAttrs =  new XmlAttributes();
				List<String> uniqueAssemblyNamesList = nodes.Cast<XmlNode>().Select(
					partialName => 
					{
						// Handle partial assembly name
						
						// InnerText example:
						//ConfigCore.DataStructure.Entiteis.TouchEntity, Sut, Version=6.2.0.0, Culture=neutral, PublicKeyToken=63f23c22e8f46cdf
						//sut.ConfigCore.DataStructure.Entiteis.TouchEntity, sut, Version=9.9.0.1, Culture=neutral, PublicKeyToken=63f23c22e8f46cdf
						
						return String.Format("{0}, {1}",partialName.InnerText.Split(',')[0],partialName.InnerText.Split(',')[1]);					}).Distinct().ToList();
				
				foreach (String assemblyName in uniqueAssemblyNamesList) 
				{ 
					Type entityType = Type.GetType(assemblyName); 

					// An unresolvable type means the assembly defining it is not loaded, so the
					// whole load is refused rather than skipping those entities.
					if (entityType == null)
					{
						throw new Exception("Please Install the Extension that contains the right entity types.");
					}

					XmlElementAttribute xmlEntityType = new XmlElementAttribute { Type = entityType, ElementName = entityType.Name };
					xmlAttrs.XmlElements.Add(xmlEntityType);
				}

				return xmlAttrs;
			}
			catch(Exception exception)
			{
				exception.ReportToDebugLog(_debugLog);
				throw;
			}
			finally
			{
				// Both readers are closed even when parsing or type resolution throws.
				if (reader != null)
				{
					reader.Close();
				}
				
				if (xmlReader != null)
				{
					xmlReader.Close();
				}
			}
		}

		/// <summary>
		/// Import the entities from the given file, and add all non exists entities to the repository.
		/// Ignore the singleton (HostSut)
		/// </summary>
		/// <param name="rep">The repository to add the entities to</param>
		/// <param name="filename">The import file</param>
		public static void Import(this ConfigRepository rep, string filename)
		{
			if (rep == null)
			{
				throw new ArgumentNullException("rep");
			}

			ConfigRepository tempRepository;
			// LoadFile reports failure by returning null rather than throwing, except for a
			// missing file, hence the explicit check below.
			LoadFile(filename, out tempRepository);

			if(tempRepository == null)
			{
				throw new Exception("Can't load SUT file.");
			}

			// Validation runs before any entity is added. It throws on the first bad name or
			// address, or on any name clash, so in that case nothing is merged into rep.
			ValidateData(rep, tempRepository);		

			// Passwords read from the file are turned back to clear text before the entities join
			// the live repository.
			DecryptPassword(tempRepository);
			int importCounter =0;
			int index = 0;
            List<string> importedList = new List<string>();
			for (; index < tempRepository.AllEntities.Count; ++index)			
			{
				// Lookup is by UniqueName, so an entity is added only when no existing entity has
				// the same name.
				if (rep.GetEntityByName(tempRepository.AllEntities[index].UniqueName) == null)
				{
					++importCounter;
					rep.AllEntities.Add(tempRepository.AllEntities[index]);
					importedList.Add(tempRepository.AllEntities[index].UniqueName);
				}
			}


			if (index < tempRepository.AllEntities.Count)
			{
				StringBuilder exceptionMessage = new StringBuilder();
				if (importCounter > 0)
				{
                    exceptionMessage.AppendFormat("only {0} SUTs were imported: \r\n", importCounter);
				    foreach (string imported in importedList)
				    {
				        exceptionMessage.Append(imported + ", ");
				    }
                    exceptionMessage.Remove(exceptionMessage.Length - 3, 3);
                    exceptionMessage.Append(".\r\n");
				}
                else
				{
					exceptionMessage.AppendFormat("no new SUTs were imported.\r\n");
				}

				throw new Exception(exceptionMessage.ToString());
			}
		}

		/// <summary>
		/// Checks every incoming entity in order: empty name, allowed characters in the trimmed
		/// name, then the host address. Each of these throws at the first failure. Name clashes
		/// with the existing repository do not throw at once; they are gathered and reported
		/// together only after every entity has passed the other checks. For example, if "A"
		/// already exists and "A" and "B" are imported, the message names just "A".
		/// </summary>
		private static void ValidateData(ConfigRepository existingRepository, ConfigRepository newConfigRep)
		{
			int counter = 0;
			StringBuilder collectEntites = new StringBuilder();

			foreach (SystemEntity entity in newConfigRep.AllEntities)
			{
			    string checkString = entity.UniqueName;

				int repCounter = 0;
                // check if import sut with name already in system
				if (existingRepository.AllEntities.Select(t => t.UniqueName).Any(auxName => auxName.Equals(checkString)))
				{
					++repCounter;
					++counter;
				}

				if (repCounter > 0)
				{
					// Names are joined as "A, B, "; the trailing comma and space are cut off with
					// Substring when the message is built.
					collectEntites.AppendFormat("{0}, ", entity.UniqueName);
				}

                // check if empty name
			    if (checkString.Length <= 0)
			    {
					StringBuilder lengthMessage = new StringBuilder();
                    lengthMessage.AppendFormat("The SUT name ({0}) is invalid.\r\n", entity.UniqueName);
                    lengthMessage.AppendLine("SUT name must contain at least one character (letter, digits or '_').\r\n");
                    throw new Exception(lengthMessage.ToString());
			    }
				
                // check for special characters
			    checkString = checkString.Trim();
			    // Allows letters, digits, whitespace and the characters . _ < > [ ] ( ) - +,
			    // anchored at both ends so the whole trimmed name must match.
			    if (!Regex.Match(checkString, "^[A-Za-z0-9\\s._<>\\[\\]\\(\\)\\-\\+]*$").Success)
			    {
					StringBuilder illegalMessage = new StringBuilder();
                    illegalMessage.AppendFormat("The SUT name ({0}) is invalid.\r\n", entity.UniqueName);
                    illegalMessage.AppendLine("SUT name can only contain letters, numbers, whitespace, or any of the following special characters '_', '.', '_', '<', '>', '[', ']', '(', ')', '-', '+'.\r\n");
                    throw new Exception(illegalMessage.ToString());			        
			    }

				/*Check the address to see whether it is the IPv4, IPv6 or Host name*/
				ValidateAddress(entity.SystemBlock.OsData.HostNetworks,"Host");
			}
			
			// Reached only when all entities passed the per-entity checks; one exception lists
			// every clashing name.
			if (counter > 0)
			{
				StringBuilder exceptionMessage = new StringBuilder();
				exceptionMessage.AppendFormat("You already have defined SUT(s) with name(s) ‘{0}’, and cannot import more SUT(s) with the same name(s).\r\n", collectEntites.ToString().Substring(0, collectEntites.Length - 2));
				exceptionMessage.AppendLine("Please open the import xml file, rename the SUT(s) within the <Name></Name> tags, and then try again.\r\n");
				throw new Exception(exceptionMessage.ToString());
			}		
		}

		/// <summary>
		/// Load the configuration data from file.
		/// </summary>
		/// <param name="rep">The repository to add the entities to</param>
		/// <param name="filename">The file</param>
		public static void LoadConfiguration(this ConfigRepository rep, string filename)
		{
			// Every failure inside this block, including the argument checks, ends in the catch
			// below. There the user gets a warning and the file is moved to a backup; nothing is
			// rethrown. A file that does not exist is silently skipped.
			try
			{
				if (rep == null)
				{
					throw new ArgumentNullException("rep");
				}

				if (String.IsNullOrEmpty(filename))
				{
					throw new ArgumentNullException("filename");
				}

				if (File.Exists(filename))
				{
					ConfigRepository tempRepository;
					LoadFile(filename, out tempRepository);

					ValidateData(rep, tempRepository);

                    // The singleton entry of rep is refreshed before the loaded entities are
                    // merged.
                    rep.UpdateSingleton();

				    foreach (SystemEntity loadSut in tempRepository.AllEntities)
				    {
				        if (rep.GetEntityByName(loadSut.UniqueName) == null)
				        {
				            rep.AllEntities.Add(loadSut);
				            // Entities saved with encryption have their passwords converted back
				            // to clear text; other entities are added with passwords as read.
				            if (loadSut.Encrypted)
                            {
                                foreach (IBlock sut in loadSut.Blocks)
								{
									foreach (PropertyInfo proInfo in sut.GetType().GetRuntimeProperties())
									{
										if (proInfo.PropertyType == typeof(UserCollection))
										{
											UserCollection users = sut.GetType().GetRuntimeProperty(proInfo.Name).GetValue(sut) as UserCollection;

											if (users.Count <= 0)
											{
												break;
											}

											users.ToList().ForEach(u => u.Password = ConfigXmlUtils.ValidatePassword(loadSut.Encrypted, u.Password));

											break;
										}
									}
								}

				                loadSut.SystemBlock.OsData.Users.ToList().ForEach(u => u.Password = ConfigXmlUtils.ValidatePassword(loadSut.Encrypted, u.Password));
                            }
                        }
				    }
				}
			}
			catch (Exception ex)
			{
			    StringBuilder sb = new StringBuilder();
                DateTime now = DateTime.Now;
                // Backup name is the original path without extension, plus day-month_hour-minute
                // and ".xml", with no zero padding. For example, suts.xml at 14:07 on 5 March
                // becomes suts5-3_14-7.xml.
                string baseName = Path.Combine(Path.GetDirectoryName(filename) ?? string.Empty, Path.GetFileNameWithoutExtension(filename));
                sb.Append(baseName);
                sb.Append(now.Day);
                sb.Append("-");
                sb.Append(now.Month);
                sb.Append("_");
                sb.Append(now.TimeOfDay.Hours);
                sb.Append("-");
                sb.Append(now.TimeOfDay.Minutes);
                sb.Append(".xml");
                string newfilename = sb.ToString();

                sb.Remove(0, sb.Length);
                sb.Append("There is an Error in the SUT file you supplied:\n");
                sb.Append(HandleIllegalFilesInputs(Convert.ToString(ex)));
                sb.Append("\n\n");
                sb.Append("A backup of your file would be saved as: ");
                sb.Append(newfilename);


                MessageManager.ShowWarningMessage(sb.ToString(), "Warning", MessageBoxButtons.OK);
                try
                {
                    // File.Copy does not overwrite, so a second failure within the same minute
                    // cannot create its backup and shows the error message instead. The original
                    // is deleted only after the copy succeeds.
                    File.Copy(filename, newfilename);
                    File.Delete(filename);
                }
                catch (Exception)
                {
                    MessageManager.ShowErrorMessage("Can't save backup file", "Error");
                }
                return;
            }
		}

		/// <summary>
		/// Maps known serializer texts to short user-facing messages: a schema mismatch for
		/// unexpected child elements of ArrayOfSut or Sut, and a format error for general XML
		/// errors. Any other text is returned unchanged, except that a trailing newline causes CR
		/// and LF to be trimmed from both ends.
		/// </summary>
		private static string HandleIllegalFilesInputs(string exception)
        {
            if (exception.StartsWith("The element 'ArrayOfSut' has invalid child element") ||
                exception.StartsWith("The element 'Sut' has invalid child element"))
            {
                return "The XML SUTs file schema is wrong";
            }
            else if (exception.StartsWith("There is an error in XML document"))
            {
                return "XML format error";
            }
            else if (exception.EndsWith("\n"))
            {
                char[] trimTypes = { '\n', '\r' };
                return exception.Trim(trimTypes);
            }
            else
                return exception;
        }

        /// <summary>
        /// Marks each SystemEntity as Encrypted and replaces its user passwords with
        /// DataProtection.EncryptString output. In each block only the first UserCollection-typed
        /// property is processed, because both the empty case and the processed case break out of
        /// the property loop. The flag is not cleared afterwards, so entities stay marked Encrypted
        /// in memory after a save.
        /// </summary>
        private static void EncryptPassword(ConfigRepository rep)
        {
			foreach (var entity in rep.AllEntities)
			{
				if (entity is SystemEntity)
				{
                    SystemEntity sutEntity = entity as SystemEntity;
                    sutEntity.Encrypted = true;
					foreach (IBlock sut in entity.Blocks)
					{
						foreach (PropertyInfo proInfo in sut.GetType().GetRuntimeProperties())
						{
							if (proInfo.PropertyType == typeof(UserCollection))
							{
								UserCollection users = sut.GetType().GetRuntimeProperty(proInfo.Name).GetValue(sut) as UserCollection;
								
								if (users.Count <= 0)
								{
									break;
								}
                                
                                users.ToList().ForEach(u => u.Password = DataProtection.EncryptString(u.Password));

                                break;
							}
						}                       
					}	                    

                    sutEntity.SystemBlock.OsData.Users.ToList().ForEach(u => u.Password = DataProtection.EncryptString(u.Password));
				}
			}            
        }

        /// <summary>
        /// Mirrors EncryptPassword over the same user lists, passing each password through
        /// ValidatePassword with the entity's Encrypted flag. Entities that are not SystemEntity
        /// are skipped.
        /// </summary>
        private static void DecryptPassword(ConfigRepository rep)
        {
           foreach (var entity in rep.AllEntities)
			{
                SystemEntity sutEntity = entity as SystemEntity;
                if (sutEntity != null)
				{
					foreach (IBlock sut in sutEntity.Blocks)
					{						
						foreach (PropertyInfo proInfo in sut.GetType().GetRuntimeProperties())
						{
							if (proInfo.PropertyType == typeof(UserCollection))
							{
								UserCollection users = sut.GetType().GetRuntimeProperty(proInfo.Name).GetValue(sut) as UserCollection;
								
								if (users.Count <= 0)
								{
									break;
								}
                                
								users.ToList().ForEach(u => u.Password = ConfigXmlUtils.ValidatePassword(sutEntity.Encrypted, u.Password));
                                
								break;
							}
						}
					}

					sutEntity.SystemBlock.OsData.Users.ToList().ForEach(u => u.Password = ConfigXmlUtils.ValidatePassword(sutEntity.Encrypted, u.Password));
					
				}
			}
        }

        /// <summary>
        /// Validate Password: check if it's encrypted or not, and after return the right decryption of it.
        /// </summary>
        /// <param name="isEncrypted">Encryption marker</param>
        /// <param name="encPassword">The encrypted password</param>
        /// <returns>Right decryption or the normal password</returns>
        public static string ValidatePassword(bool isEncrypted , string encPassword)
        {
            string clearPassword = DataProtection.DecryptString(encPassword);
            if(string.IsNullOrEmpty(clearPassword) && isEncrypted == false)
            {
                return encPassword;
            }
            return clearPassword;
        }

		/// <summary>
		/// Save the data in the current repository
		/// </summary>
		/// <param name="rep">The configuration data to write to the file</param>
		/// <param name="filename">The file</param>
		public static void SaveConfiguration(this ConfigRepository rep, string filename)
		{
		    if (rep == null)
		    {
                throw new ArgumentNullException("rep");
		    }

			XmlAttributeOverrides xmlOverrides = new XmlAttributeOverrides();
			// Element names come from the runtime types, using the same short-name scheme that
			// loading expects.
			XmlAttributes xmlAttrs = CreateAttributesForEntitiesTypes(rep);
			xmlOverrides.Add(typeof(ConfigRepository),"AllEntities",xmlAttrs);
            // Passwords are encrypted only for the length of the write and decrypted right after.
            // They are decrypted again even if Serialize throws.
            EncryptPassword(rep);
            try
            {
				XmlUtils.Serialize(rep , filename, xmlOverrides);
            }
            finally
            {
				DecryptPassword(rep);
            }
		}

		/// <summary>
		/// One XmlElementAttribute per distinct runtime entity type; an empty repository yields an
		/// empty set of overrides.
		/// </summary>
		private static XmlAttributes CreateAttributesForEntitiesTypes(ConfigRepository rep)
		{
			XmlAttributes xmlAttrs =  new XmlAttributes();
			List<Type> entities = rep.AllEntities.Select(entity => entity.GetType()).Distinct().ToList();
			foreach (Type entityType in entities)
			{
				XmlElementAttribute xmlEntityType = new XmlElementAttribute{Type = entityType, ElementName = entityType.Name};
				xmlAttrs.XmlElements.Add(xmlEntityType);
			}

			return xmlAttrs;
		}
 
		/// <summary>
		/// Checks if a certain string is a valid host name as defined by
		/// http://en.wikipedia.org/wiki/Hostname#Restrictions_on_valid_host_names
		/// </summary>
		/// <param name="hostName">
		/// The string to validate
		/// </param>
		/// <returns>
		/// Returns true if <paramref name="hostName"/> is a valid host name, false otherwise
		/// </returns>
		public static bool ValidateHostName(string hostName)
		{
			return Uri.CheckHostName(hostName) != UriHostNameType.Unknown;
		}

		/// <summary>
		/// Entry point used by ValidateAddress; an address passes if it is accepted as either an IP
		/// address or a host name.
		/// </summary>
		internal static bool ValidateIpHostName(string address)
		{
			return ValidateHostName(address);
		}
	}
}
