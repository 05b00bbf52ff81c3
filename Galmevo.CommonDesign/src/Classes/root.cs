using System;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.ComponentModel;

namespace Galmevo.CommonDesign.Classes
{
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public class root {
    
    private rootPattern patternField;
    
    private rootFingerprint fingerprintField;
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public rootPattern Pattern {
        get {
            return this.patternField;
        }
        set {
            this.patternField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public rootFingerprint Fingerprint {
        get {
            return this.fingerprintField;
        }
        set {
            this.fingerprintField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class rootPattern {
    
    private rootPatternInfo infoField;
    
    private string[] holeTemplatesField;
    
    private rootPatternBlaster[] blasterField;
    
    private string uUIDField;
    
    private System.DateTime createdField;
    
    private bool createdFieldSpecified;
    
    private System.DateTime modifiedField;
    
    private bool modifiedFieldSpecified;
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public rootPatternInfo Info {
        get {
            return this.infoField;
        }
        set {
            this.infoField = value;
        }
    }
    
    [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [System.Xml.Serialization.XmlArrayItemAttribute("Name", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
    public string[] HoleTemplates {
        get {
            return this.holeTemplatesField;
        }
        set {
            this.holeTemplatesField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("Blaster", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public rootPatternBlaster[] Blaster {
        get {
            return this.blasterField;
        }
        set {
            this.blasterField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string UUID {
        get {
            return this.uUIDField;
        }
        set {
            this.uUIDField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public System.DateTime Created {
        get {
            return this.createdField;
        }
        set {
            this.createdField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool CreatedSpecified {
        get {
            return this.createdFieldSpecified;
        }
        set {
            this.createdFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public System.DateTime Modified {
        get {
            return this.modifiedField;
        }
        set {
            this.modifiedField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ModifiedSpecified {
        get {
            return this.modifiedFieldSpecified;
        }
        set {
            this.modifiedFieldSpecified = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class rootPatternInfo {

    private string titleField;

    private string descriptionField;

    private string authorField;

    private string customerField;

    private string mineField;

    private string locationField;

    private string commentField;

    public rootPatternInfo()
    {
       titleField = "";
       descriptionField = "";
       authorField = "";
       customerField = "";
       mineField = "";
       locationField = "";
       commentField = "";
    }


    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [System.ComponentModel.DefaultValue("")]
    public string Title
    {
       get
       {
          return this.titleField;
       }
       set
       {
          this.titleField = value;
       }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [System.ComponentModel.DefaultValue("")]
    public string Description
    {
       get
       {
          return this.descriptionField;
       }
       set
       {
          this.descriptionField = value;
       }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [System.ComponentModel.DefaultValue("")]
    public string Author
    {
       get
       {
          return this.authorField;
       }
       set
       {
          this.authorField = value;
       }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [System.ComponentModel.DefaultValue("")]
    public string Customer
    {
       get
       {
          return this.customerField;
       }
       set
       {
          this.customerField = value;
       }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [System.ComponentModel.DefaultValue("")]
    public string Mine
    {
       get
       {
          return this.mineField;
       }
       set
       {
          this.mineField = value;
       }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [System.ComponentModel.DefaultValue("")]
    public string Location
    {
       get
       {
          return this.locationField;
       }
       set
       {
          this.locationField = value;
       }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [System.ComponentModel.DefaultValue("")]
    public string Comment
    {
       get
       {
          return this.commentField;
       }
       set
       {
          this.commentField = value;
       }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class rootPatternBlaster {
    
    private rootPatternBlasterBlaster3000 blaster3000Field;
    
    private rootPatternBlasterLogger[] loggerField;
    
    private rootPatternBlasterType typeField;
    
    public rootPatternBlaster()
    {
        this.typeField = rootPatternBlasterType.Single;
    }

    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public rootPatternBlasterBlaster3000 Blaster3000 {
        get {
            return this.blaster3000Field;
        }
        set {
            this.blaster3000Field = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("Logger", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public rootPatternBlasterLogger[] Logger {
        get {
            return this.loggerField;
        }
        set {
            this.loggerField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(rootPatternBlasterType.Single)]
    public rootPatternBlasterType Type {
        get {
            return this.typeField;
        }
        set {
            this.typeField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class rootPatternBlasterBlaster3000 {
    
    private string idField;
    
    [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
    public string ID {
        get {
            return this.idField;
        }
        set {
            this.idField = value;
        }
    }
}

// The logger, hole, detonator and fingerprint parts of the model, as the logger export and
// import use them: objects as elements, values as attributes.
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public partial class rootPatternBlasterLogger {
    [System.Xml.Serialization.XmlElementAttribute("Hole", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public rootPatternBlasterLoggerHole[] Holes { get; set; }
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string ID { get; set; }
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public rootPatternBlasterLoggerLogMode LogMode { get; set; }
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public bool SubMsMode { get; set; }
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Line1 { get; set; }
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Line2 { get; set; }
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Alias { get; set; }
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public uint SerialNo { get; set; }
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Version { get; set; }
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string PreviousId { get; set; }
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string LIFVersion { get; set; }
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public uint Unlogged { get; set; }
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public rootPatternBlasterLoggerBlast Blast { get; set; }
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public rootPatternBlasterLoggerLogParams LogParams { get; set; }
}

// What a logger reports of its last blast and its logging parameters: a pattern sent to a
// logger must hold neither.
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class rootPatternBlasterLoggerBlast {
}

[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class rootPatternBlasterLoggerLogParams {
}

[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class rootPatternBlasterLoggerHole {
    [System.Xml.Serialization.XmlElementAttribute("Det", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public rootPatternBlasterLoggerHoleDet[] Det { get; set; }
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string UUID { get; set; }
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Name { get; set; }
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public bool Extra { get; set; }
}

[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class rootPatternBlasterLoggerHoleDet {
    public rootPatternBlasterLoggerHoleDet() {
        Status = "00000000";
    }
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public rootPatternBlasterLoggerHoleDetFlags Flags { get; set; }
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public rootPatternBlasterLoggerHoleDetPosition Position { get; set; }
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string RimId { get; set; }
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public uint Order { get; set; }
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Delay { get; set; }
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string DelaySP5 { get; set; }
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public System.DateTime Timestamp { get; set; }
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool TimestampSpecified { get; set; }
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Status { get; set; }
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public rootPatternBlasterLoggerHoleDetTestResult TestResult { get; set; }
}

[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class rootPatternBlasterLoggerHoleDetFlags {
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public bool Extra { get; set; }
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public bool Leaky { get; set; }
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public rootPatternBlasterLoggerHoleDetFlagsMissing Missing { get; set; }
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public bool Retrace { get; set; }
}

[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class rootPatternBlasterLoggerHoleDetPosition {
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal Lat { get; set; }
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal Long { get; set; }
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal Hmsl { get; set; }
}

[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class rootFingerprint {
    [System.Xml.Serialization.XmlTextAttribute()]
    public string Value { get; set; }
}
}
