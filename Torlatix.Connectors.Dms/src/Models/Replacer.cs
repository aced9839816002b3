/*
 * Expands placeholder tags in a string with values from a document, its batch and its project.
 * Fixed tags and batch properties are mapped once in the constructor. Each Replace call first adds
 * any Index and RegParam tags found in the input, then substitutes every mapped tag as plain text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using TORLATIX.FlexiCapture;

using Torlatix.Connectors.Core.Models;
using Torlatix.Connectors.Dms.Extensions;

namespace Torlatix.Connectors.Dms.Models
{
  using TagMapping = Dictionary<string, string>;
  
  class Replacer
  {
    private TagMapping  _mapping;
    private IDocument   _document;

    public Replacer(IDocument document)
    {
      var sourceFile = document.Pages[0].ImageSourceFileSubPath;
      // A null or empty source path is kept as it is; otherwise only its directory is used, so
      // in\a.tif gives in. The time is taken once here, so every Replace on this instance shares
      // it.
      _mapping = new TagMapping() {
        {"<Project>",         document.Batch.Project.Name },
        {"<Batch>",           document.Batch.Name },
        {"<DocumentDefinition>", document.DefinitionName },
        {"<ImportSubPath>",   string.IsNullOrEmpty(sourceFile) ? sourceFile : Path.GetDirectoryName(sourceFile) },
        {"<SourceFile>",      document.Pages[0].ImageSourceFileSubPath },
        {"<Identifier>",      document.Id },
        {"<BatchType>",       document.Batch.BatchTypeName },
        {"<Time>",            DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") },
        {"<ExportRootPath>",  document.Batch.Project.ExportRootPath }
      };

      foreach (var name in PropertyNames.All)
        _mapping.Add("<" + name + ">", document.Batch.Properties.Get(name));

      _document   = document;
    }

    public string Replace(string input)
    {
      UpdateMapping(input);
      return ReplaceSimpleTags(input);
    }

    private void UpdateMapping(string input)
    {
      // Matches tags such as <Index:Total> and captures Total as the item name; at least one
      // character other than > must follow the colon.
      var indexMatches = Regex.Matches(input, @"(?'tag'<Index:(?'value'([^>]{1,}))>)");
      foreach (Match match in indexMatches)
      {
        string tag    = match.Groups["tag"].Value;

        // Check: the tag contains argument
        string param  = match.Groups["value"].Value;

        // Tags stay in the mapping across calls, so a value read on first use is reused by later
        // calls on the same instance.
        if (_mapping.ContainsKey(tag))
          continue;

        _mapping.Add(
          tag,
          _document.IndexedItemValue(param).ToString()
        );
      }

      var paramMatches = Regex.Matches(input, @"(?'tag'<RegParam:(?'value'([^>]{1,}))>)");
      foreach (Match match in paramMatches)
      {
        string tag    = match.Groups["tag"].Value;
        string param  = match.Groups["value"].Value;

        if (_mapping.ContainsKey(tag))
          continue;

        _mapping.Add(tag, _document.Properties.Get(param));
      }
    }

    private string ReplaceSimpleTags(string input)
    {
      string result = input;

      foreach (var item in _mapping)
      {
        result = result.Replace(item.Key, item.Value);
      }
      return result;
    }

  }
}
