/*
 * An action filter that turns the action's answer into a JSON tree just before it is written, then
 * finds each property named propertyName at any depth. It parses that property's string value as a
 * JSON object, stars out characters of the keys the rules name, and writes the object back as a
 * string. The masked tree then replaces the answer.
 */
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

namespace QuaviNia.XTime.Shop.ComponentModel;

/// <summary>
/// Masks keys inside a JSON-text property of an action's answer: a bare key masks its whole value,
/// "key,start,end" the characters from start to end (1-based, inclusive).
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class DesensitizationAttribute(string propertyName, string[] rules) : ActionFilterAttribute
{
    public override void OnResultExecuting(ResultExecutingContext context)
    {
        if (context.Result is not ObjectResult { Value: not null } result) return;
        var node = JsonSerializer.SerializeToNode(result.Value, JsonSerializerOptions.Web);
        Mask(node);
        result.Value = node;
    }

    private void Mask(JsonNode node)
    {
        if (node is JsonArray array) foreach (var item in array) Mask(item);
        if (node is not JsonObject obj) return;
        // ToList takes a snapshot of the pairs, because obj[key] is assigned inside the loop.
        foreach (var (key, value) in obj.ToList())
        {
            if (!key.Equals(propertyName, StringComparison.OrdinalIgnoreCase)) Mask(value);
            else if (value?.GetValueKind() == JsonValueKind.String && JsonNode.Parse(value.GetValue<string>()) is JsonObject text)
            {
                foreach (var rule in rules.Select(r => r.Split(',')))
                {
                    if (text[rule[0]]?.GetValueKind() != JsonValueKind.String) continue;
                    var chars = text[rule[0]].GetValue<string>().ToCharArray();
                    // The rule "phone,4,7" on 13812345678 gives start 3 and end 7 and masks
                    // indexes 3 to 6, giving 138****5678; a bare key gives 0 to the text's length.
                    var (start, end) = rule.Length == 3 ? (int.Parse(rule[1]) - 1, int.Parse(rule[2])) : (0, chars.Length);
                    // The clamping means a rule that runs past the text stops at its last
                    // character instead of throwing.
                    for (var i = Math.Max(start, 0); i < Math.Min(end, chars.Length); i++) chars[i] = '*';
                    text[rule[0]] = new string(chars);
                }
                obj[key] = text.ToJsonString();
            }
        }
    }
}
