/*
 * Rebuilds a profile's stored prompt variable values to match the variables currently in use.
 * RefreshPromptVariables gathers detected variables from two sources: PromptVariables parameters
 * of the Common context found in layer expressions, and attributed string properties of each
 * ExpressionContextSettings object. It then drops stored values whose name was not detected and
 * adds or updates the rest, so entered values survive for variables still in use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalriTia.Common.Base;
using GalriTia.Common.Extensions;
using GalriTia.GrfX.Framework.Expressions;

namespace GalriTia.GrfX.Framework.Composition
{
  internal static class PromptVariableHelper
  {
    public static void RefreshPromptVariables(Profile profile, IEnumerable<ExpressionInfo> expressionInfos)
    {
      var promptVariableValueCollection = profile.PromptVariableValues;

      var detectedPromptVariableValues = new List<PromptVariableValue>();
      SetupExpressionPromptVariableValues(profile, detectedPromptVariableValues, expressionInfos);
      SetupSimplePromptVariables(profile, detectedPromptVariableValues);

      // The collection is copied to an array first because entries are removed from it inside the
      // loop.
      var promptVariableValues = promptVariableValueCollection.ToArray();
      for (var i = 0; i < promptVariableValues.Length; i++)
      {
        var promptVariableValue = promptVariableValues[i];

        if (detectedPromptVariableValues.All(p => p.Name != promptVariableValue.Name))
        {
          promptVariableValueCollection.Remove(promptVariableValue);
        }
      }

      foreach (var detectedPromptVariableValue in detectedPromptVariableValues)
      {
        // SingleOrDefault throws if the profile already holds two values with one name. A name
        // detected twice is added on its first pass, and later passes only update its metadata.
        var argumentValue = promptVariableValueCollection.SingleOrDefault(p => p.Name == detectedPromptVariableValue.Name);

        if (argumentValue == null)
        {
          promptVariableValueCollection.Add(detectedPromptVariableValue);
        }
        else
        {
          // The stored Value is kept. Entries detected from expressions carry no metadata, so
          // SetAttributeMetadata leaves the matching stored entry unchanged.
          argumentValue.SetAttributeMetadata(detectedPromptVariableValue.Metadata);
        }
      }
    }

    private static void SetupExpressionPromptVariableValues(Profile profile, List<PromptVariableValue> promptVariableValues, IEnumerable<ExpressionInfo> expressionInfos)
    {
      foreach (var layer in profile.Layers)
      {
        foreach (var propertyName in layer.Expressions.Keys)
        {
          var expressionText = (string)layer.GetProperty(propertyName);

          // When the caller supplies expressionInfos, that same list is used for every expression
          // property of every layer, so its variables are added once per property. Otherwise each
          // property's expression text is resolved on its own.
          var currentExpressionInfos = expressionInfos;
          if (currentExpressionInfos == null)
          {
            var layerExpressionInfos = new List<ExpressionInfo>();
            profile.ExpressionResolver.ResolveExpression(layer, expressionText, layerExpressionInfos, false);
            currentExpressionInfos = layerExpressionInfos;
          }

          // Distinct removes repeated names within one property, e.g. a PromptVariables call
          // listing City twice yields one entry.
          foreach (var promptVariable in (from expressionInfo in currentExpressionInfos
            where expressionInfo.ContextName == "Common" &&
                  expressionInfo.Name == "PromptVariables"
            from parameter in expressionInfo.Parameters
                select parameter).Distinct())
          {
            promptVariableValues.Add(new PromptVariableValue
                  {
                    Name = promptVariable, 
                    Type = PromptVariableType.Standard
                  });
          }
        }
      }
    }

    private static void SetupSimplePromptVariables(Profile profile, List<PromptVariableValue> promptVariableValues)
    {
      profile.ExpressionContextSettings.ForEach(s => SetupSimplePromptVariablesForPropertyObject(s, promptVariableValues));
    }

    private static void SetupSimplePromptVariablesForPropertyObject(PropertyObject propertyObject, List<PromptVariableValue> promptVariableValues)
    {
      var propertyNames = propertyObject.GetPropertyNamesWithAttribute<PromptVariablePropertyAttribute>();

      foreach (var propertyName in propertyNames)
      {
        var value = propertyObject.GetProperty(propertyName) as string;
        if (string.IsNullOrEmpty(value))
        {
          continue;
        }

        var attribute = propertyObject.GetPropertyNameAttributeOfType<PromptVariablePropertyAttribute>(propertyName);
        // The flag only counts when it names a bool property. A name that matches no bool property
        // leaves the variable added whenever its value is non-empty.
        if (!string.IsNullOrEmpty(attribute.IsEnabledPropertyName) &&
            propertyObject.GetPropertyNamesOfType<bool>().Any(p => p == attribute.IsEnabledPropertyName))
        {
          var result = propertyObject.GetProperty(attribute.IsEnabledPropertyName) as bool?;
          if (result == null || !result.Value)
          {
            continue;
          }
        }

        // The variable takes its name and type from the attribute, not from the property's string
        // value.
        promptVariableValues.Add(new PromptVariableValue(attribute));
      }
    }
  }
}
