/*
 * Supplies the styling pieces of an HTML report and some object serialization helpers. HtmlStyle
 * holds a title, a CSS stylesheet and a script that filters table rows by one or more search
 * terms. JSONSerializer turns objects into JSON text and back with DataContractJsonSerializer over
 * UTF-8 bytes, and writes objects to a file with BinaryFormatter. No state is shared: each method
 * creates its own serializer and stream, so calls may come in any order.
 */
using System;
using System.Linq;
using System.Web;
using System.Reflection;
using System.Text;
using System.IO;
using System.Runtime.Serialization.Json;

namespace AppFrameWork
{
	/// <summary>
	/// Holds three public string fields with their initial values. The constructor does nothing
	/// else, so any caller can overwrite a field on one instance without affecting other instances.
	/// </summary>
	public class HtmlStyle
	{
		public HtmlStyle() { }

		public string ReportTitle = "BRIVATRA-USB-PD Compliance Test Solution";

		/// <summary>
		/// Holds bare CSS with no style tag around it, so whoever embeds it must add that tag,
		/// while script below already carries its own script tags. Inside this verbatim string each
		/// doubled quote becomes one quote in the output. Even rows get a translucent tint from the
		/// eight-digit hex colour, rows with class arrows alternate two blues, and .display-none
		/// moves an element off-screen rather than hiding it. The multi-search classes style the
		/// filter box and the term chips that the script creates, and the content escape draws each
		/// chip's close mark.
		/// </summary>
		public string styleHTML =
				@"
                                        .NoHover {
										color: Blue;
										}
                                        P1 {
	                                        PADDING-LEFT: 4pt; FONT-SIZE: 9pt; LINE-HEIGHT: 14pt; COLOR: #1111FF; FONT-FAMILY: Verdana, Arial, Helvetica, sans-serif,bold
                                        }
                                        BODY {
	                                        MARGIN: 30px
                                         }
                                        A {
	                                        COLOR: #3366cc; TEXT-DECORATION: underline
                                        }
                                        A:hover  {
	                                        COLOR: #3366cc; TEXT-DECORATION: underline
                                        }

                                        H3 {
	                                        FONT-SIZE: 15pt; WIDTH: 100%; COLOR: #031B61; BORDER-BOTTOM: #031B61 0pt solid;text-align:center; FONT-FAMILY: Verdana, Arial, Helvetica, sans-serif
                                        }
                                        H1 {
	                                        FONT-SIZE: 13pt; WIDTH: 100%; COLOR: #031B61; BORDER-BOTTOM: #031B61 1pt solid; FONT-FAMILY: Verdana, Arial, Helvetica, sans-serif
                                        }
                                        H2 {
	                                        PADDING-LEFT: 4pt; FONT-WEIGHT: bold; FONT-SIZE: 11pt; BORDER-BOTTOM: #031B61 1pt solid; PADDING-BOTTOM: 3pt; WIDTH: 100%; COLOR: #031B61; PADDING-TOP: 3pt; BACKGROUND-REPEAT: no-repeat; FONT-FAMILY: Verdana, Arial, Helvetica, sans-serif
                                        }
                                        H4 {
	                                        line-height: 8px;FONT-SIZE: 8pt; WIDTH: 100%; COLOR: #031B61; BORDER-BOTTOM: #702D2F 0pt solid;text-align:left; FONT-FAMILY: Verdana, Arial, Helvetica, sans-serif
                                        }
                                        P {
	                                        PADDING-LEFT: 4pt; FONT-SIZE: 8pt; LINE-HEIGHT: 14pt; FONT-FAMILY: Verdana, Arial, Helvetica, sans-serif;
                                        }
										H4:hover {
	                                       COLOR: #FF00FF !important;
                                        }
										TR
										{
										color:#000000 ;
										}

										TR:hover{
										border-color:#0;
										color:#0B51BA;
										}
                                        LI {
	                                        FONT-SIZE: 8pt; LINE-HEIGHT: 14pt; FONT-FAMILY: Verdana, Arial, Helvetica, sans-serif
                                        }
                                        TD {
	                                        FONT-SIZE: 8pt; FONT-FAMILY: Verdana, Arial, Helvetica, sans-serif
                                        }
                                        INPUT {
	                                        FONT-SIZE: 8pt; FONT-FAMILY: Verdana, Arial, Helvetica, sans-serif
                                        }
                                        SELECT {
	                                        FONT-SIZE: 8pt; FONT-FAMILY: Verdana, Arial, Helvetica, sans-serif
                                        }
                                        .Text {
	                                        PADDING-LEFT: 4pt; FONT-SIZE: 8pt; LINE-HEIGHT: 14pt; FONT-FAMILY: Verdana, Arial, Helvetica, sans-serif
                                        }
                                        .TextFooter {
	                                        FONT-SIZE: 8pt; COLOR: #ffffff; FONT-FAMILY: Verdana, Arial, Helvetica, sans-serif; BACKGROUND-COLOR: #2d4a8c
                                        }
                                        A.TextFooter:hover {
	                                        COLOR: #99ccff; BACKGROUND-COLOR: #2d4a8c; TEXT-DECORATION: none
                                        }
                                        .TextLeftMenu {
	                                        COLOR: #3366cc; LINE-HEIGHT: 12pt; BACKGROUND-COLOR: #eeeeee
                                        }
                                        A.TextLeftMenu:hover {
	                                        COLOR: #3366cc; BACKGROUND-COLOR: #eeeeee; TEXT-DECORATION: underline
                                        }
                                        .TextLeftMenuMain {
	                                        FONT-WEIGHT: bold; COLOR: #3366cc; LINE-HEIGHT: 12pt; BACKGROUND-COLOR: #eeeeee
                                        }
                                        A.TextLeftMenuMain:hover {
	                                        COLOR: #3366cc; BACKGROUND-COLOR: #eeeeee; TEXT-DECORATION: underline
                                        }

                                        th
										{
											background-color: #031B61;
											color:white;
                                            text-align:left;
										}
										tr:nth-child(even)
										{
											background-color: #031B6130;
										}
										tr:nth-child(odd)
										{
											background-color: #FFFFFF;
										}

										tr.arrows:nth-child(even)
										{
											background-color: #031B61;
										}
										tr.arrows:nth-child(odd)
										{
											background-color: #0000FF;
										}
										.totable
										{
										border-collapse: collapse;
										width:50%;
										}
										.totable td
										{
										padding:2px;
										border:brown 1px;
										}

										.multi-search-filter {
											border: 1px solid #DDD;
											border-radius: 3px;
											padding: 3px;
											min-height: 26px;
											margin-bottom: 10px;
											max-width: 500px;
										}

										.multi-search-filter>input {
											border: 0px;
											outline: none;
											font-size: 15px;
											width: 170px;
										}

										.multi-search-item {
											margin: 2px;
											padding: 2px 8px 2px 8px;
											float: left;
											display: flex;
											background-color: rgb(204, 204, 204);
											color: rgb(51, 51, 51);
											border-radius: 3px;
											position: relative;
										}

										.multi-search-item>span {
											font-family: 'Muli';
											line-height: 18px;
										}

										.multi-search-item>.fa {
											font-size: 12px;
											line-height: 18px;
											margin-left: 8px;
											position: absolute;
											right: 8px;
											top: 2px;
										}

										.multi-search-close:after {
											display: inline-block;
											content: ""\00d7"";
											padding-left: 4px;
										}

										.display-none {
											/* display: none; */
											/* visibility: hidden*/
											position: absolute;
											left: -999999;
										}
";

		/// <summary>
		/// Runs multiSearch from an input's key handler and reads the global event object. Enter
		/// (key code 13) on a non-empty input stores the lowercased term, adds a chip before the
		/// input and clears it. searchDom then checks each row under #multiSearch that lacks class
		/// header. When terms are stored, a row shows if it contains any term, or the text being
		/// typed. Otherwise it shows if it contains the typed text. For example, with "pass" stored
		/// and "fail" being typed, a row reading "FAIL" shows. With nothing stored or typed, every
		/// row shows.
		/// </summary>
		public string script =
  @"<script>
		var searchArray = []
		function multiSearch(inputElement) {
			var value = searchArray.length ? searchArray : inputElement.value.toLowerCase();
			if (event.keyCode === 13 && inputElement.value) {
				searchArray.push(inputElement.value.toLowerCase())
				inputElement.parentNode.insertBefore(createFilterItem(inputElement.value), inputElement)
				inputElement.value = """";
				value = searchArray
			}
			if (searchArray.length && inputElement.value)
				value = [...searchArray, inputElement.value.toLowerCase()]
			searchDom(value);
		}
		function searchDom(value) {

			document.querySelectorAll('#multiSearch tr:not(.header)').forEach((data) => {
				let text = data.textContent.toLowerCase();
				if ((searchArray.length && value.some(d => text.includes(d))) || (!searchArray.length && text.includes(value)))
					data.style.display = """"
				else
					data.style.display = ""none""
			})

		}
		function createFilterItem(text) {
			const item = document.createElement(""div"");
			item.setAttribute(""class"", ""multi-search-item"");
			const span = `<span>${text}</span>`;
			const close = `<div class=""multi-search-close"" onclick=""this.parentNode.remove();removeArray('${text}')""></div>`;
			item.innerHTML = span + close;
			return item;
		}
		function removeArray(text) {
			searchArray = searchArray.filter(data => data != text.toLowerCase())
			searchDom(searchArray)
		}
</script>";

	}



	/// <summary>
	/// Holds no fields, so its methods are independent and may be called concurrently as far as
	/// this class is concerned.
	/// </summary>
	public static class JSONSerializer
	{
		/// <summary>
		/// Builds the serializer from the object's runtime type, so a derived instance is written
		/// with its own contract, and a null argument throws at GetType. The JSON bytes written to
		/// memory are decoded back as a UTF-8 string.
		/// </summary>
		public static string Serialize(object oObject)
		{
			DataContractJsonSerializer ser = new DataContractJsonSerializer(oObject.GetType());
			using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
			{
				ser.WriteObject(ms, oObject);
				// ToArray copies the whole written buffer whatever the stream position is, so no
				// rewind is needed before reading it.
				return System.Text.Encoding.UTF8.GetString(ms.ToArray());
			}

		}

		/// <summary>
		/// Does nothing at all when Filepath is null or empty, so a caller gets neither an error
		/// nor a file in that case.
		/// </summary>
		public static void SerializeInBin(object oObject, string Filepath = "")
		{
			try
			{
				if (!String.IsNullOrEmpty(Filepath))
				{
					// An existing file is deleted first. Every failure here is logged and thrown on to
					// the caller, as the file may then be absent or partly written.
					if (System.IO.File.Exists(Filepath)) System.IO.File.Delete(Filepath);
					// BinaryFormatter needs every type in the object graph to be serializable, or
					// Serialize throws.
					System.Runtime.Serialization.IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
					// The using block closes the file even when Serialize throws, before the catch
					// below logs and rethrows.
					using (System.IO.Stream stream = new System.IO.FileStream(Filepath, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite))
					{
						formatter.Serialize(stream, oObject);
						stream.Flush();
					}
				}
			}
			catch (System.Exception e) { FWAppObj.FWHost.WriteToDebugLogger(DebugModeType.DEBUG, System.Reflection.MethodBase.GetCurrentMethod().Name, e); throw; }
		}


		/// <summary>
		/// Reverses Serialize: the text is encoded to UTF-8, written into a memory stream and read
		/// as an instance of oType. The result comes back typed as object, so the caller casts it
		/// to oType. A null string throws in GetBytes. A round trip such as
		/// Deserialize(x.GetType(), Serialize(x)) uses the same contract on both sides.
		/// </summary>
		public static object Deserialize(System.Type oType, string strRecieve)
		{
			DataContractJsonSerializer ser = new DataContractJsonSerializer(oType);
			using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
			{
				byte[] jsonArray = System.Text.Encoding.UTF8.GetBytes(strRecieve);
				ms.Write(jsonArray, 0, jsonArray.Length);
				// Write leaves the position at the end of the data, and ReadObject reads from the
				// current position. Without this rewind it would see an empty stream and fail.
				ms.Position = 0;
				object oObject = ser.ReadObject(ms);
				return oObject;
			}
		}
	}
}
